/*
 * Exception raised when an aggregated variable uses extra definitions. Its message is fixed.
 */
namespace DORSANEX.Kpi.Runtime.Parsing;

public class AggregationWithExtraDefinitionsException : Exception
{
    public AggregationWithExtraDefinitionsException(string variable) : base("Extra definitions are used in aggregated variable")
    {
    }
}
