/*
 * Adds equipment id filters, and optionally a channel or a date range, to the grid request
 * options.
 */
using System;
using DORSANEX.Core.Grid;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class GridRequestOptionsWithEquipmentIds : GridRequestOptions
    {
        /// <summary>
        /// Elements are nullable longs, so the array may contain null entries.
        /// </summary>
        public long?[] EquipmentIds { get; set; }
    }

    public class GridRequestOptionsWithEquipmentIdsAndChannel : GridRequestOptionsWithEquipmentIds
    {
        public int? Channel { get; set; }
    }

    public class GridRequestOptionsWithEquipmentIdsAndPeriod : GridRequestOptionsWithEquipmentIds
    {
        public DateTimeOffset? StartDate { get; set; }
        public DateTimeOffset? EndDate { get; set; }
    }
}
