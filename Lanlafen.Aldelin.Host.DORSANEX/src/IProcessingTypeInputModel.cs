using DORSANEX.Core.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Input model for processing types
/// </summary>
public interface IProcessingTypeInputModel : IIdContainer, IExtraFieldsModel
{
  /// <summary>
  /// Processing type name
  /// </summary>
  string Name { get; set; }
}
