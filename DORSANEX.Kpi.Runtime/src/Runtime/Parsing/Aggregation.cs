/*
 * The kinds of aggregation available for a variable: average, sum or duration.
 */
namespace DORSANEX.Kpi.Runtime.Parsing
{
    public enum Aggregation
    {
        Average,
        Sum,
        Duration
    }
}
