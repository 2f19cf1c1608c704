using JetBrains.Annotations;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.DORSANEX.Analytics.Dto;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Модель предварительного просмотра применения шаблона.
/// </summary>
[JsonExcludeTypeInfo]
public class ApplyScheduleTemplatePreview
{
    /// <summary>
    /// Первая смена разреза, если есть.
    /// </summary>
    public ScheduleShiftViewModel? FirstCutShift { get; set; }

    /// <summary>
    /// Последняя смена разреза, если есть.
    /// </summary>
    public ScheduleShiftViewModel? LastCutShift { get; set; }

    /// <summary>
    /// Период который будет очищен.
    /// </summary>
    public required TimePeriod ClearPeriod { get; set; }
}
