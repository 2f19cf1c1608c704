namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// Product version model
  /// </summary>
  public interface IProductVersionModel : IModelWithId
  {
    /// <summary>
    /// Product Id
    /// </summary>
    public long ProductId { get; set; }

    /// <summary>
    /// Product version number
    /// </summary>
    public int VersionNumber { get; set; }

    /// <summary>
    /// Product version description
    /// </summary>
    public string VersionDescription { get; set; }

    /// <summary>
    /// Product version status
    /// </summary>
    public Status VersionStatus { get; set; }
  }
}
