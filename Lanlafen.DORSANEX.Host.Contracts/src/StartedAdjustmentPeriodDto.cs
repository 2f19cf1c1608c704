/*
 * A period record on one equipment item with start, end and an optional actual end. All fields are
 * value types or immutable strings, so the shallow Clone shares nothing mutable.
 */
namespace Lanlafen.DORSANEX.Host.Contracts;

using System;

public class StartedAdjustmentPeriodDto : IStartedPeriodDto, ICloneable
{
    public long Id { get; set; }
    public long EquipmentId { get; set; }
    public string EquipmentName { get; set; }
    public DateTimeOffset StartTime { get; set; }
    public DateTimeOffset EndTime { get; set; }
    public DateTimeOffset? EndTimeActual { get; set; }

    public object Clone() => this.MemberwiseClone();
}
