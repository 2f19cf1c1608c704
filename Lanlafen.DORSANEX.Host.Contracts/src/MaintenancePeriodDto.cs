/*
 * A maintenance period with planned and actual times, type, cause, status, mode and document
 * links, which can be cloned shallowly.
 */
namespace Lanlafen.DORSANEX.Host.Contracts;

using System;

public class MaintenancePeriodDto : ICloneable
{
    public long Id { get; set; }
    public string ExternalIdentifier { get; set; }
    public long? EquipmentId { get; set; }
    public string EquipmentName { get; set; }
    public DateTimeOffset? StartTime { get; set; }
    public DateTimeOffset? EndTime { get; set; }
    public DateTimeOffset? StartTimeActual { get; set; }
    public DateTimeOffset? EndTimeActual { get; set; }
    /// <summary>
    /// Returns null without an actual start. Otherwise it is end minus start, or now minus start
    /// while EndTimeActual is null, so the value grows on each read; for example, 08:00 to 09:30
    /// gives 1 h 30 min.
    /// </summary>
    public TimeSpan? DurationActual => this.StartTimeActual is null
        ? null
        : this.EndTimeActual is null
            ? DateTimeOffset.Now - this.StartTimeActual
            : this.EndTimeActual - this.StartTimeActual;
    public MaintenanceType Type { get; set; }
    public string TypeString { get; set; }
    public string Cause { get; set; }
    public MaintenancePeriodStatus Status { get; set; }
    public MaintenancePeriodMode Mode { get; set; }
    public string Comment { get; set; }
    public JobDocumentLinkDto[] DocumentLinks { get; set; }

    /// <summary>
    /// MemberwiseClone makes a shallow copy, so the clone shares the DocumentLinks array with the
    /// original.
    /// </summary>
    public object Clone() => this.MemberwiseClone();
}
