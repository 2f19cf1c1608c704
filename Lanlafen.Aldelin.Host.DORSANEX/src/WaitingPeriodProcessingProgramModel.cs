/*
 * Holds one machine-state period (start, end and state); the parameterless constructor leaves the
 * dates at their defaults for setting one property at a time.
 */
using Lanlafen.DORSANEX.Contracts;
using System;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class WaitingPeriodProcessingProgramModel
    {
        public DateTimeOffset StartDate { get; set; }

        public DateTimeOffset EndDate { get; set; }

        /// <summary>
        /// Recomputed on each read; it is negative when EndDate is before StartDate.
        /// </summary>
        public TimeSpan Duration => EndDate - StartDate;

        public MachineStateType State { get; set; }

        public WaitingPeriodProcessingProgramModel()
        {

        }

        public WaitingPeriodProcessingProgramModel(DateTimeOffset startDate, DateTimeOffset endDate, MachineStateType state)
        {
            StartDate = startDate;
            EndDate = endDate;
            State = state;
        }
    }
}
