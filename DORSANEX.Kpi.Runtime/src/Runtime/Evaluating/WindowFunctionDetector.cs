/*
 * Reports whether an expression contains a stateful (window) function call. It records the name,
 * the first argument and the evaluated extra parameters of the call it finds; when several calls
 * are visited, the last one overwrites the earlier ones.
 */
using DORSANEX.Kpi.Runtime.Parsing;

namespace DORSANEX.Kpi.Runtime.Evaluating;

public class WindowFunctionDetector : IInterpretator<bool>
{
    public WindowFunctionProperties WindowFunctionProperties { get; private set; }
    public bool Variable(string name) => false;

    /// <summary>
    /// Both sides are evaluated before the &amp; is applied, so a window function in the right
    /// operand is still recorded when the left has none.
    /// </summary>
    public bool BinaryExpression(string operand, IExpression left, IExpression right) =>
        left.GetValue(this) & right.GetValue(this);

    public bool Constant(double value) => false;

    public bool Function(string functionName, IExpression[] args)
    {
        if (!Utility.TryPickStatefulFunction(functionName, args.Length, out var statefulFunction))
            return Array.ConvertAll(args, expr => expr.GetValue(this)).Any(b => b);

        if (args.Skip(1).SelectMany(Utility.GetVariables).Any())
            throw new AggregationFunctionInvocationException(functionName);

        // The extra arguments hold no variables, so they are evaluated with an empty variable map;
        // f(x, 2 + 3) gives the parameters [5]. The first argument is stored without being
        // visited.
        var parameters = args.Skip(1)
                             .Select(arg => Utility.Evaluate(arg,
                                                             new Dictionary<string,
                                                                 DORSANEX.Kpi.Services.AggregateValuesResult>()))
                             .ToArray();

        WindowFunctionProperties = new(
                                       argument: args[0],
                                       name: statefulFunction.Name,
                                       parameters: parameters);
        return true;
    }
}
