namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// Product type model
  /// </summary>
  public interface IProductTypeModel : IModelWithId
  {
    /// <summary>
    /// Product type name
    /// </summary>
    string Name { get; set; }
  }
}
