namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// Base for view models that carry a DO identifier.
  /// </summary>
  public interface IModelWithId
  {
    /// <summary>
    /// Id of DO
    /// </summary>
    long Id { get; set; }
  }
}
