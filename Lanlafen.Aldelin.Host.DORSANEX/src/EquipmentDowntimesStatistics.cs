/*
 * Carries downtime statistics for equipment: per-reason entries, count and duration of
 * unclassified downtimes and of all downtimes, and an error text. It holds data only.
 */
using System.Text.Json;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [JsonExcludeTypeInfo]
    public class EquipmentDowntimesStatistics
    {
        public DowntimeReasonStatisticDto[] StaticsticData { get; set; }

        public int UnclassifiedDowntimesCount { get; set; }

        public double UnclassifiedDowntimesDuration{ get; set; }

        public int TotalDowntimesCount { get; set; }

        public double TotalDowntimesDuration { get; set; }
        public string Error { get; set; }
    }
}
