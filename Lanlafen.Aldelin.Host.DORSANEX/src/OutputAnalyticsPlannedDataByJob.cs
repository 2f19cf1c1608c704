/*
 * Two internal value records: a job's planned count with its time span and optional keys, and a
 * pairing of that job with a double count and a ratio.
 */
#nullable enable
using System;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    internal readonly record struct OutputAnalyticsPlannedDataByJob(
        long Id,
        DateTimeOffset Start,
        DateTimeOffset End,
        decimal PlannedCount,
        long? WorkCenterId,
        long? ProductId,
        long? OperatorId);

    internal readonly record struct OutputAnalyticsPlannedCountByJob(
        OutputAnalyticsPlannedDataByJob Data,
        double PlannedCount,
        double Ratio);
}
