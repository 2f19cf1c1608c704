/*
 * Delegate that evaluates a named variable using a given aggregation kind.
 */
using DORSANEX.Kpi.Runtime.Parsing;

namespace DORSANEX.Kpi.Runtime.Evaluating
{
    public delegate EvaluationResult AggregationCallback(string variable, Aggregation aggregationType);
}
