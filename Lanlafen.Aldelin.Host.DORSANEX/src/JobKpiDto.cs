/*
 * Holds a job's KPI inputs: its id, actual start, run intervals, and output quantities split into
 * accepted, undefined and rejected at given timestamps.
 */
using DORSANEX.Adapter.Contracts;
using DORSANEX.Adapter.Dto;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class JobKpiDto
{
    public long Id;
    public DateTimeOffset ActualStart;
    public Interval<double>[] RunPeriods;
    public TimestampedQuantity[] TimestampedOutputs;
}

public class TimestampedQuantity
{
    public DateTimeOffset Timestamp;
    public decimal Accepted;
    public decimal Undefined;
    public decimal Rejected;
}
