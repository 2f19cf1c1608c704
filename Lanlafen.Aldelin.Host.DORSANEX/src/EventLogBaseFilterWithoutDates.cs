/*
 * Holds event log filter inputs without explicit dates: a period filter, equipment and department
 * ids, an optional channel, a whole-shift flag and selected shift ids. The id arrays default to
 * empty, while PeriodFilter and ItemIds start null.
 */
using System;
using Lanlafen.Core;
using DORSANEX.Core.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class EquipmentAndDepartmentIds
    {
        public long[] EquipmentIds { get; set; } = Array.Empty<long>();
        public long[] DepartmentIds { get; set; } = Array.Empty<long>();
    }
    
    public class EventLogBaseFilterWithoutDates
    {
        public BasePeriodFilter PeriodFilter { get; set; }
        public EquipmentAndDepartmentIds ItemIds { get; set; }
        public int? Channel { get; set; }
        public bool ConsiderWholeShift { get; set; }
        public long[] SelectedShiftIds { get; set; } = Array.Empty<long>();
    }
}
