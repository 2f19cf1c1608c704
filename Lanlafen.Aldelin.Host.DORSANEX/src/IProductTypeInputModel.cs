using DORSANEX.Core.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Input model for product types
/// </summary>
public interface IProductTypeInputModel : IIdContainer, IExtraFieldsModel
{
  /// <summary>
  /// Product type name
  /// </summary>
  string Name { get; set; }
}
