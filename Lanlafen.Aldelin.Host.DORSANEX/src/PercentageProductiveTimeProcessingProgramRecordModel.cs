/*
 * Adds a productive-time percentage and an optional non-productive duration to a processing
 * program record built from the same entity.
 */
using System;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class PercentageProductiveTimeProcessingProgramRecordModel : ProcessingProgramRecordModel
    {
        public float PercentageProductiveTime { get; set; }

        public TimeSpan? UselessTime { get; set; }

        /// <summary>
        /// Shows the duration as a local clock time today, so 1:30 becomes 01:30; null stays null.
        /// </summary>
        public DateTimeOffset? UselessTimeDate => this.UselessTime is { } uselessTime ? DateTime.Today.Add(uselessTime) : null;

        public PercentageProductiveTimeProcessingProgramRecordModel(ProcessingProgramRecord record) : base(record)
        {
        }
    }
}
