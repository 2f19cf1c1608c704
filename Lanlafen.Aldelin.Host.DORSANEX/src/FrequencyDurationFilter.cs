using System;
using System.Collections.Generic;
using DORSANEX.Core;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Filter for event frequency and duration on one channel of one work center.
    /// </summary>
    public class FrequencyDurationAnalyticFilter
    {
        /// <summary>
        /// Period from
        /// </summary>
        public required DateTimeOffset From { get; init; }

        /// <summary>
        /// Period to
        /// </summary>
        public required DateTimeOffset To { get; init; }

        /// <summary>
        /// Work center id
        /// </summary>
        public required long WorkCenterId { get; init; }

        /// <summary>
        /// Work center channel number
        /// </summary>
        public required int ChannelNumber { get; init; }

        /// <summary>
        /// Filter period type
        /// </summary>
        public FilterPeriodType? PeriodType { get; init; }

        /// <summary>
        /// Event types filter
        /// </summary>
        public IReadOnlyCollection<EventStateType> EventTypes { get; init; } = Array.Empty<EventStateType>();

        /// <summary>
        /// Main program name filter
        /// </summary>
        public IReadOnlyCollection<string> MainProgramNames { get; init; } = Array.Empty<string>();

        /// <summary>
        /// Shifts filter
        /// </summary>
        public ShiftsFilter Shifts { get; init; } = ShiftsFilter.Empty;
    }

    /// <summary>
    /// Count and duration of one event kind. Order fixes the display position, and EventLogId links
    /// back to the event log.
    /// </summary>
    [JsonExcludeTypeInfo]
    public class FrequencyDurationEventInfo
    {
        public string EventName { get; set; }

        public int Count { get; set; }

        public double Duration { get; set; }

        public string EventLogId { get; set; }

        public int Order { get; set; }
    }
}
