namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// Position model.
  /// </summary>
  public interface IPositionModel : IModelWithId
  {
    /// <summary>
    /// Position name
    /// </summary>
    string Name { get; set; }
  }
}
