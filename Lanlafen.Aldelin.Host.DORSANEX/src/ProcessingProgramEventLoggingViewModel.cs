/*
 * Holds a flat row describing one processing program run, plus a result wrapper that pairs a
 * sequence of program record models with a total count.
 */
using System;
using System.Collections.Generic;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class ProcessingProgramEventLoggingModel
    {
        public long Id { get; set; }

        public string Name { get; set; }

        public string ProductCode { get; set; }

        public MachineMode Mode { get; set; }

        public DateTimeOffset StartDate { get; set; }

        public DateTimeOffset? EndDate { get; set; }

        public TimeSpan MachineTime { get; set; }

        public TimeSpan TotalTime { get; set; }

        public MachineProgramStatus EndStatus { get; set; }

        public ProcessingProgramEventLoggingModel()
        {

        }
    }

    public class ProcessingProgramEventLoggingResult
    {
        public IEnumerable<ProcessingProgramRecordModel> LoggingModels { get; private set; }
        /// <summary>
        /// The caller supplies this value; it is not counted from LoggingModels, so it can differ
        /// from the number of items in the sequence.
        /// </summary>
        public int TotalCount { get; set; }

        public ProcessingProgramEventLoggingResult(IEnumerable<ProcessingProgramRecordModel> loggingModels, int totalCount)
        {
            // The sequence is stored as given, so a deferred sequence runs again each time it is
            // enumerated.
            LoggingModels = loggingModels;
            TotalCount = totalCount;
        }
    }
}
