namespace Lanlafen.DORSANEX.Host.Contracts;

/// <summary>
/// Planned times and actual times are kept separately, and each may be null.
/// </summary>
public class MaintenancePeriodDto : ICloneable
{
    /// <summary>
    /// Идентификатор.
    /// </summary>
    public long Id { get; set; }

    /// <summary>
    /// Внешний идентификатор запланированного обслуживания.
    /// </summary>
    public string? ExternalIdentifier { get; set; }

    /// <summary>
    /// Идентификатор оборудования
    /// </summary>
    public long? EquipmentId { get; set; }

    /// <summary>
    /// Имя оборудования
    /// </summary>
    public string? EquipmentName { get; set; }

    /// <summary>
    /// Время начала запланированного обслуживания.
    /// </summary>
    public DateTimeOffset? StartTime { get; set; }

    /// <summary>
    /// Время окончания запланированного обслуживания.
    /// </summary>
    public DateTimeOffset? EndTime { get; set; }

    /// <summary>
    /// Фактическое время начала обслуживания.
    /// </summary>
    public DateTimeOffset? StartTimeActual { get; set; }

    /// <summary>
    /// Фактическое время окончания обслуживания.
    /// </summary>
    public DateTimeOffset? EndTimeActual { get; set; }

    /// <summary>
    /// Фактически продолжительность обслуживания
    /// </summary>
    public TimeSpan? DurationActual
    {
        get {
            if (StartTimeActual is not { } startTimeActual) {
                return null;
            }

            // While the actual end is unset, the duration runs up to the current local time and so
            // grows on every read; for example, a start one hour ago gives about 1:00:00.
            if (EndTimeActual is null) {
                var endTimeActual = DateTimeOffset.Now;
                return endTimeActual - startTimeActual;
            }
            else {
                return EndTimeActual - StartTimeActual;
            }
        }
    }

    /// <summary>
    /// Тип обслуживания.
    /// </summary>
    public MaintenanceType Type { get; set; }

    /// <summary>
    /// Тип обслуживания в виде строки (используется в общей таблице)
    /// </summary>
    public string? TypeString { get; set; }

    /// <summary>
    /// Причина
    /// </summary>
    public string? Cause { get; set; }

    /// <summary>
    /// Статус.
    /// </summary>
    public MaintenancePeriodStatus Status { get; set; }

    /// <summary>
    /// Режим.
    /// </summary>
    public MaintenancePeriodMode Mode { get; set; }

    /// <summary>
    /// Комментарии
    /// </summary>
    public string? Comment { get; set; }

    /// <summary>
    /// Прикрепленные файлы
    /// </summary>
    public JobDocumentLinkDto[]? DocumentLinks { get; set; }

    /// <summary>
    /// Shallow copy: the clone shares the same DocumentLinks array with the original.
    /// </summary>
    public object Clone()
    {
        return MemberwiseClone();
    }
}
