using System.ComponentModel.DataAnnotations;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
///   Модель перерыва смены графика работы.
/// </summary>
[JsonExcludeTypeInfo]
public class ScheduleTemplateShiftBreakModel
{
  /// <summary>
  ///   Время перерыва: начало перерыва.
  /// </summary>
  [Display(ResourceType = typeof(ModelResources), Name = nameof(ModelResources.SSScheduleModelShiftsBreaksStart))]
  [CloneableField]
  public required double Start { get; set; }

  /// <summary>
  ///   Время перерыва: конец перерыва.
  /// </summary>
  [Display(ResourceType = typeof(ModelResources), Name = nameof(ModelResources.SSScheduleModelShiftsBreaksEnd))]
  [CloneableField]
  public required double End { get; set; }

  /// <summary>
  ///   Тип перерыва.
  /// </summary>
  [Display(ResourceType = typeof(ModelResources), Name = nameof(ModelResources.SSScheduleModelShiftsBreaksShiftBreakNameId))]
  [CloneableField(NestedType = CloneableNestedType.ReferenceType)]
  public required long ShiftBreakNameId { get; set; }

  /// <summary>
  ///   Название типа перерыва.
  /// </summary>
  [Display(ResourceType = typeof(ModelResources), Name = nameof(ModelResources.SSScheduleModelShiftsBreaksShiftBreakName))]
  [CloneableField(NestedType = CloneableNestedType.ReferenceType)]
  public string? ShiftBreakName { get; set; }
}
