/*
 * Exception signalling that an aggregation function was applied to an aggregated variable
 * expression.
 */
namespace DORSANEX.Kpi.Runtime.Parsing;

public class AggregationFunctionAggregatedVariableInvocationException : Exception
{
    public AggregationFunctionAggregatedVariableInvocationException()
        : base("Aggregation function can not be applied to aggregated variable expressions")
    {
    }
}
