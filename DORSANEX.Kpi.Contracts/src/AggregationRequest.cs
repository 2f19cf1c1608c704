/*
 * Mutable record of one request: variable and aggregation names, request time in milliseconds,
 * result, tag count, and min and max tag.
 */
namespace DORSANEX.Kpi.Contracts;

public class AggregationRequest
{
    public string Variable { get; set; }
    public string Aggregation { get; set; }
    public long RequestTimeMilliseconds { get; set; }
    public double Result { get; set; }
    public int TagsCount { get; set; }
    public double MinTag { get; set; }
    public double MaxTag { get; set; }
}
