/*
 * Pairs an equipment with the list of time ranges that belong to it.
 */
using System.Collections.Generic;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class EquipmentWorkingTimeModel
    {
        public EquipmentShortModel Equipment { get; set; }
        public List<DateTimeSegment> TimeSegments { get; set; }
    }
}
