/*
 * Holds what a WindowFunctionDetector records for one stateful call.
 */
using DORSANEX.Kpi.Runtime.Parsing;

namespace DORSANEX.Kpi.Runtime.Evaluating;

public class WindowFunctionProperties
{
    public readonly IExpression Argument;
    public readonly string Name;
    public readonly double[] Parameters;

    /// <summary>
    /// Returns null past the end: with the parameters [5], index 1 gives null. A negative index
    /// throws.
    /// </summary>
    public double? ParameterAt(int index) => index >= Parameters.Length ? null : Parameters[index];

    public WindowFunctionProperties(IExpression argument, string name, double[] parameters)
    {
        Argument = argument;
        Name = name;
        Parameters = parameters;
    }
}
