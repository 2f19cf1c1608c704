/*
 * Carries the fields a client sends to create or update an underproduction reason, for use by
 * UnderproductionReasonFactory.
 */
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.Base;
using IIdContainer = DORSANEX.Core.Contracts.IIdContainer;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class UnderproductionReasonInputModel : IUnderproductionReasonInputModel, IIdContainer, IExtraFieldsModel
{
  public long Id { get; set; }

  public string Name { get; set; }

  public string Color { get; set; }

  /// <summary>
  /// Nullable so the factory can tell a missing order apart from zero.
  /// </summary>
  public int? SortOrder { get; set; }

  public Dictionary<string, object> ExtraFields { get; set; } = [];
}
