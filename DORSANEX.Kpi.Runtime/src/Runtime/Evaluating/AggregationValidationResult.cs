/*
 * Outcome categories of aggregation validation: timeline, aggregation, error or constant.
 */
namespace DORSANEX.Kpi.Runtime.Evaluating
{
    public enum AggregationValidationResult
    {
        Timeline,
        Aggregation,
        Error,
        Constant
    }
}
