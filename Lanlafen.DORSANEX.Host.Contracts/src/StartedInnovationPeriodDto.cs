/*
 * A period record with the same members as the maintenance and production period records:
 * equipment, start and end, optional actual end, type and cause. Clone returns a shallow
 * MemberwiseClone copy.
 */
namespace Lanlafen.DORSANEX.Host.Contracts;

using System;

public class StartedInnovationPeriodDto : IStartedPeriodDto, ICloneable
{
    public long Id { get; set; }
    public long EquipmentId { get; set; }
    public string EquipmentName { get; set; }
    public DateTimeOffset StartTime { get; set; }
    public DateTimeOffset EndTime { get; set; }
    public DateTimeOffset? EndTimeActual { get; set; }
    public MaintenanceType Type { get; set; }
    public string TypeString { get; set; }
    public string Cause { get; set; }

    public object Clone() => this.MemberwiseClone();
}
