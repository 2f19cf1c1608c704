/*
 * Underproduction reason read model that adds an extra-fields dictionary, empty by default, to its
 * base.
 */
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class UnderproductionReasonViewModel : UnderproductionReasonBaseViewModel, IExtraFieldsModel
{
  public Dictionary<string, object> ExtraFields { get; set; } = [];
}
