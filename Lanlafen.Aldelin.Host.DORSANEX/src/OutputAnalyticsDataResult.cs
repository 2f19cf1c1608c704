/*
 * Gathers a sequence of per-period OutputAnalyticsData items under an optional product, operator,
 * shift and main program, next to machine, actual and planned fields named like those on each
 * item.
 */
using Lanlafen.DORSANEX.Host.Contracts;
using System;
using System.Collections.Generic;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class OutputAnalyticsDataResult
    {
        public ProductBaseViewModel? Product { get; set; }

        /// <summary>
        /// Defaults to an empty array, so callers can enumerate Items without a null check when it
        /// was never assigned.
        /// </summary>
        public IEnumerable<OutputAnalyticsData> Items { get; set; } = Array.Empty<OutputAnalyticsData>();

        /// <summary>
        /// The full namespace picks the Contracts IdNameModel even if another type of that name is
        /// in scope.
        /// </summary>
        public Lanlafen.DORSANEX.Host.Contracts.IdNameModel? Operator { get; set; }

        public Lanlafen.DORSANEX.Host.Contracts.IdNameModel? Shift { get; set; }

        public string? MainProgram { get; set; }

        public decimal MachineDataAccepted { get; set; }

        public decimal MachineDataRejected { get; set; }

        public decimal MachineDataUndefined { get; set; }

        public decimal ActualDataAccepted { get; set; }

        public decimal ActualDataRejected { get; set; }

        public decimal ActualDataUndefined { get; set; }

        public double PlannedData { get; set; }
    }
}
