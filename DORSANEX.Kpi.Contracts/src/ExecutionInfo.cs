/*
 * Groups request records and exception snapshots; both arrays start empty, not null.
 */
namespace DORSANEX.Kpi.Contracts;

public class ExecutionInfo
{
    public AggregationRequest[] Requests { get; set; } = [];
    public ExceptionInfo[] Exceptions { get; set; } = [];
}
