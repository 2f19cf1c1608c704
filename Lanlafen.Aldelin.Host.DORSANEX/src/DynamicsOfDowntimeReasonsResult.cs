/*
 * Shapes the downtime reason dynamics output. There is one result per period, numbered and flagged
 * as current or previous, and each holds per-reason rows with duration, percent and the reason's
 * display data.
 */
using System;
using Newtonsoft.Json;
using System.Collections.Generic;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [JsonExcludeTypeInfo]
    public class DynamicsOfDowntimeReasonsDataResult
    {
        public DateTimeOffset StartPeriodDate { get; set; }

        public DateTimeOffset EndPeriodDate { get; set; }

        public bool IsPreviousPeriod { get; set; }

        public int PeriodNumber { get; set; }

        /// <summary>
        /// Keyed by a long id for lookup. It is excluded from JSON, so only Items is serialized.
        /// </summary>
        [JsonIgnore]
        public Dictionary<long, DynamicsOfDowntimeReasonsData> DataById { get; set; } = new();

        /// <summary>
        /// A live view over the dictionary values, not a copy. Its order follows Dictionary
        /// enumeration, which is not guaranteed to match insertion order.
        /// </summary>
        public IReadOnlyCollection<DynamicsOfDowntimeReasonsData> Items => DataById.Values;
    }

    [JsonExcludeTypeInfo]
    public class DynamicsOfDowntimeReasonsData
    {
        public DowntimeReasonChartViewModel Reason { get; set; }

        public double Duration { get; set; }

        public double Percent { get; set; }
    }

    [JsonExcludeTypeInfo]
    public class DowntimeReasonChartViewModel
    {
        public long Id { get; set; }

        public string Name { get; set; }

        public string Color { get; set; }

        public int SortOrder { get; set; }
    }
}
