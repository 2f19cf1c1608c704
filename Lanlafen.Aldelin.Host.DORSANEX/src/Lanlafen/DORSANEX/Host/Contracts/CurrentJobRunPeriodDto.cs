/*
 * State of the run period that is open for a job. Every member is required, so one object
 * initializer must supply all six values.
 */
using System;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Host.Contracts
{
    [JsonExcludeTypeInfo]
    public class CurrentJobRunPeriodDto
    {
        public required long Id { get; set; }

        /// <summary>
        /// Non-nullable, so a started period always has a start time.
        /// </summary>
        public required DateTimeOffset Start { get; set; }

        public required RunPeriodStatus Status { get; set; }

        public required PersonnelInfoDto StartOperator { get; set; }

        /// <summary>
        /// Still required when the period is not suspended; the caller must assign it, even if the
        /// value is null.
        /// </summary>
        public required JobOperationRunSuspendReasonDto SuspendReason { get; set; }

        public required string SuspendComment { get; set; }
    }
}
