using System;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Параметры автоклассификации простоев
/// </summary>
public interface IAutoclassificationDowntimeSettingsModel : IModelWithId
{
    /// <summary>
    /// Признак использования родительских настроек
    /// </summary>
    bool UseParentSettings { get; set; }
    /// <summary>
    /// Признак наследования родительских настроек
    /// </summary>
    bool InheritedFromSystem { get; set; }
    /// <summary>
    /// Имя наследуемых настроек
    /// </summary>
    string InheritedFromName { get; set; }
    /// <summary>
    /// Идентификатор владельца
    /// </summary>
    long OwnerId { get; set; }
    /// <summary>
    /// Признак включения настройки "Автоматически переносить короткие простои в простой оператора"
    /// </summary>
    bool AutoclassifyShortDowntimes { get; set; }
    /// <summary>
    /// Продолжительность короткого простоя (TimeSpan)
    /// </summary>
    TimeSpan ShortDowntimeDuration { get; set; }
    /// <summary>
    /// Признак включения настройки "Пропускать короткие простои"
    /// </summary>
    bool IgnoreShortDowntimesInOperator { get; set; }
    /// <summary>
    /// Продолжительность игнорируемого короткого простоя (TimeSpan)
    /// </summary>
    TimeSpan ShortDowntimeDurationInOperator { get; set; }
    /// <summary>
    /// Признак включения настройки "Автоматически переносить плановые простои"
    /// </summary>
    bool AutoclassifyPlannedDowntimes { get; set; }
    /// <summary>
    /// Признак включения настройки "Полностью заменить время внезапной остановки"
    /// </summary>
    bool UseDowntimeClassificationForEmergencyStop { get; set; }
    /// <summary>
    /// Признак включения настройки "Автоматически переносить внезапные остановки длительностью меньше"
    /// </summary>
    bool AutoclassifyShortEmergencyStops { get; set; }
    /// <summary>
    /// Продолжительность короткой внезапной остановки (TimeSpan)
    /// </summary>
    TimeSpan ShortEmergencyStopDuration { get; set; }
    /// <summary>
    /// Признак включения настройки "Полностью заменить время наладки"
    /// </summary>
    bool UseDowntimeClassificationForAdjustment { get; set; }
    /// <summary>
    /// Признак включения настройки "Автоматически переносить наладки длительностью меньше"
    /// </summary>
    bool AutoclassifyShortAdjustments { get; set; }
    /// <summary>
    /// Продолжительность короткой наладки (TimeSpan)
    /// </summary>
    TimeSpan ShortAdjustmentDuration { get; set; }
}
