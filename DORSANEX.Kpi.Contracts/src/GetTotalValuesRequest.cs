/*
 * Query shape: optional tag id plus description ids and aggregation ranges, both empty by default.
 */
namespace DORSANEX.Kpi.Contracts;

public class GetTotalValuesRequest
{
    public long? TagId { get; set; }
    public long[] DescriptionIds { get; set; } = [];
    public AggregationRange[] AggregationRange { get; set; } = [];
}
