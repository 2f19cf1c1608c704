using System.ComponentModel.DataAnnotations;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
///   Модель шаблона графика работы.
/// </summary>
[JsonExcludeTypeInfo]
public class ScheduleTemplateViewModel : ScheduleTemplateBaseModel, IExtraFieldsModel, IModelWithId
{
  /// <summary>
  /// Смены шаблона графика работы
  /// </summary>
  [CloneableField(NestedType = CloneableNestedType.Collection)]
  public IEnumerable<ScheduleTemplateShiftModel> Shifts { get; set; } = Array.Empty<ScheduleTemplateShiftModel>();

  /// <inheritdoc/>
  public Dictionary<string, object> ExtraFields { get; set; } = new();
}
