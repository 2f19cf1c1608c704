/*
 * Holds a window function's name, numeric parameters and argument expression.
 */
namespace DORSANEX.Kpi.Runtime.Parsing {
    public record WindowFunctionProperties(IExpression argument, string name, double[] parameters);
}
