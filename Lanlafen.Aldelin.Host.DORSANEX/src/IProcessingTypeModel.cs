namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// Model for processing type
  /// </summary>
  public interface IProcessingTypeModel : IModelWithId
  {
    /// <summary>
    /// Processing type name
    /// </summary>
    string Name { get; set; }
  }
}
