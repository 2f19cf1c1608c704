using System;
using System.Collections.Generic;
using DORSANEX.Core;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Filter for the time fund dashboard. Default values are given, but every property is
    /// required, so callers must still set each one explicitly.
    /// </summary>
    public class TimeFundAnalyticFilter
    {
        /// <summary>
        /// Work center IDs
        /// </summary>
        public required IReadOnlyCollection<long> WorkCenterIds { get; set; } = Array.Empty<long>();

        /// <summary>
        /// Department IDs
        /// </summary>
        public required IReadOnlyCollection<long> DepartmentIds { get; set; } = Array.Empty<long>();

        /// <summary>
        /// Date period from
        /// </summary>
        public required DateTimeOffset From { get; set; }

        /// <summary>
        /// Date period to
        /// </summary>
        public required DateTimeOffset To { get; set; }

        /// <summary>
        /// Shifts filter
        /// </summary>
        public required ShiftsFilter Shifts { get; set; } = ShiftsFilter.Empty;

        /// <summary>
        /// Type of filter period
        /// </summary>
        public required FilterPeriodType? PeriodType { get; set; }
    }

    /// <summary>
    /// Time fund of one shift in seconds. A null ShiftId is allowed, so an entry is not always tied
    /// to a shift.
    /// </summary>
    [JsonExcludeTypeInfo]
    public class TimeFundInfo
    {
        /// <summary>
        /// Shift ID
        /// </summary>
        public long? ShiftId { get; set; }

        /// <summary>
        /// Shift name
        /// </summary>
        public string ShiftName { get; set; }

        /// <summary>
        /// Shift color
        /// </summary>
        public string ShiftColor { get; set; }

        /// <summary>
        /// Shift is equal to current filter shift
        /// </summary>
        public bool IsCurrentFilter { get; set; }

        /// <summary>
        /// Time fund value in seconds
        /// </summary>
        public double Seconds { get; set; }
    }

    /// <summary>
    /// Summary for a department dashboard. Working time is a part of the total, so
    /// WorkingTimeSeconds / TotalSeconds gives the share; for example, 3600 out of 7200 is 50%.
    /// </summary>
    [JsonExcludeTypeInfo]
    public class DepartmentComplexDashboardSummaryModel
    {
        /// <summary>
        /// Work center count
        /// </summary>
        public long EquipmentCount { get; set; }

        /// <summary>
        /// Total seconds
        /// </summary>
        public double TotalSeconds { get; set; }

        /// <summary>
        /// Work time seconds
        /// </summary>
        public double WorkingTimeSeconds { get; set; }
    }
}
