using System.ComponentModel.DataAnnotations;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
///   Модель смены график работы.
/// </summary>
[JsonExcludeTypeInfo]
public class ScheduleTemplateShiftModel
{
  /// <summary>
  ///   Время смены: начало смены.
  /// </summary>
  [Display(ResourceType = typeof(ModelResources), Name = nameof(ModelResources.SSScheduleModelShiftsStart))]
  [CloneableField]
  public required double Start { get; set; }

  /// <summary>
  ///   Время смены: конец смены.
  /// </summary>
  [Display(ResourceType = typeof(ModelResources), Name = nameof(ModelResources.SSScheduleModelShiftsEnd))]
  [CloneableField]
  public required double End { get; set; }

  /// <summary>
  ///   Тип смены.
  /// </summary>
  [Display(ResourceType = typeof(ModelResources), Name = nameof(ModelResources.SSScheduleModelShiftsShiftNameId))]
  [CloneableField(NestedType = CloneableNestedType.ReferenceType)]
  public required long ShiftNameId { get; set; }

  /// <summary>
  ///   Название типа смены.
  /// </summary>
  [Display(ResourceType = typeof(ModelResources), Name = nameof(ModelResources.SSScheduleModelShiftsShiftName))]
  [CloneableField(NestedType = CloneableNestedType.ReferenceType)]
  public string? ShiftName { get; set; }

  /// <summary>
  ///   Перерывы.
  /// </summary>
  [Display(ResourceType = typeof(ModelResources), Name = nameof(ModelResources.SSScheduleModelShiftsBreaks))]
  [CloneableField(NestedType = CloneableNestedType.Collection)]
  public IEnumerable<ScheduleTemplateShiftBreakModel> Breaks { get; set; } = Array.Empty<ScheduleTemplateShiftBreakModel>();
}
