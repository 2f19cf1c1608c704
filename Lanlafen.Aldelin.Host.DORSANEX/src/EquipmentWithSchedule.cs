/*
 * Plain data shapes that pair a group of equipment ids with the time ranges of the schedule they
 * share, as built by GetEquipmentsShiftsPeriods.
 */
using Lanlafen.DORSANEX.Host.Contracts;
using System.Collections.Generic;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[JsonExcludeTypeInfo]
public class EquipmentWithSchedule
{
    public IEnumerable<long> EquipmentIds { get; set; }
    public IEnumerable<DateTimeRange> Schedule { get; set; }
}

[JsonExcludeTypeInfo]
public class DateTimeRange
{
    /// <summary>
    /// The range covers Start to Stop. Both are copied from the schedule service's interval or
    /// segment bounds.
    /// </summary>
    public DateTimeOffset Start { get; set; }

    public DateTimeOffset Stop { get; set; }
}
