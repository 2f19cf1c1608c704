/*
 * Adds UselessTimeDate, which shows the nullable UselessTime span as a time of day on today's
 * local date.
 */
using System;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class PercentageProductiveTimeProcessingProgramRecordModel:ProcessingProgramRecordModel
{
    public DateTimeOffset? UselessTimeDate =>
        UselessTime.HasValue ? DateTime.Today.Add(UselessTime.Value) : null;
     public PercentageProductiveTimeProcessingProgramRecordModel(ProcessingProgramRecord record) : base(record)
    {
    }    
}
