/*
 * Holds counts of executed processing programs; the non-verified and undefined-status counts are
 * computed from the others on each read.
 */
#nullable enable
using DORSANEX.Core.Microservice;
using Microsoft.Extensions.Logging;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class ProcessingProgramMonitoringData
    {
        public int TotalExecutedProcessingProgramCount { get; set; }
        public int VerifiedExecutedProcessingProgramCount { get; set; }
        public int NonVerifiedExecutedProcessingProgramCount => TotalExecutedProcessingProgramCount - VerifiedExecutedProcessingProgramCount;
        public int CompletedProcessingProgramCount { get; set; }
        public int CanceledProcessingProgramCount { get; set; }
        /// <summary>
        /// With 10 executed, 6 completed and 3 canceled, this gives 1.
        /// </summary>
        public int UndefinedStatusProcessingProgramCount => TotalExecutedProcessingProgramCount - CompletedProcessingProgramCount - CanceledProcessingProgramCount;
    }
}
