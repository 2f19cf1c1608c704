using DORSANEX.Core.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// Position input model.
  /// </summary>
  public interface IPositionInputModel : IIdContainer, IExtraFieldsModel
  {
    /// <summary>
    /// Position name
    /// </summary>
    string Name { get; set; }
  }
}
