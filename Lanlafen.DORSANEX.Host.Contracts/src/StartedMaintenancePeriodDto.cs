/*
 * A period record on one equipment item with start, end, an optional actual end, a maintenance
 * type and a cause. Clone returns a shallow MemberwiseClone copy of all of them.
 */
namespace Lanlafen.DORSANEX.Host.Contracts;

using System;

public class StartedMaintenancePeriodDto : IStartedPeriodDto, ICloneable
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
