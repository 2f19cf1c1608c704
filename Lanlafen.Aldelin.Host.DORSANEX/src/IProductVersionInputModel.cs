using DORSANEX.Core.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// Product input model
  /// </summary>
  public interface IProductVersionInputModel : IIdContainer, IExtraFieldsModel
  {
    /// <summary>
    /// Product version number
    /// </summary>
    public int VersionNumber { get; set; }

    /// <summary>
    /// Product version description
    /// </summary>
    public string VersionDescription { get; set; }
  }
}
