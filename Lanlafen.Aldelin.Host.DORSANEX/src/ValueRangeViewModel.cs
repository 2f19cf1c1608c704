/*
 * Value range read model that adds an extra-fields dictionary, empty by default, to the shared
 * base shape.
 */
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using Lanlafen.DORSANEX.Host.Contracts;
using IIdContainer = DORSANEX.Core.Contracts.IIdContainer;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ValueRangeViewModel : ValueRangeBaseViewModel, IExtraFieldsModel
{
  public Dictionary<string, object> ExtraFields { get; set; } = [];
}
