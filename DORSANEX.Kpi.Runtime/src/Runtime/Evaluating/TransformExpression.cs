/*
 * Rewrites an expression so that every stateful function call is replaced by a variable with a
 * numeric name. Each removed call is stored in Placeholders, with its own arguments rewritten the
 * same way. Constants and variables yield null, so Substitute keeps the original node.
 */
using DORSANEX.Kpi.Runtime.Parsing;

namespace DORSANEX.Kpi.Runtime.Evaluating;

public class TransformExpression : IInterpretator<IExpression>
{
    public readonly Dictionary<string, IExpression> Placeholders = new();

    IExpression IInterpretator<IExpression>.BinaryExpression(string operand, IExpression left, IExpression right) =>
        new BinaryExpression(operand, Substitute(left), Substitute(right));

    IExpression IInterpretator<IExpression>.Constant(double value) => null;

    IExpression IInterpretator<IExpression>.Function(string functionName, IExpression[] args)
    {
        if (!Utility.TryPickStatefulFunction(functionName, args.Length, out _))
            return new Function(functionName, Array.ConvertAll(args, Substitute));

        // The name is taken and held before the arguments are substituted, so an outer call gets a
        // smaller index than the calls nested inside it.
        var placeholder = GetNewVariableName();
        // Only the first argument may read variables; every later argument must be free of
        // variables.
        if (args.Skip(1).SelectMany(Utility.GetVariables).Any())
            throw new AggregationFunctionInvocationException(functionName);
        Placeholders[placeholder] = null;

        // For stateful f(g(x), 2), f takes 0 and the g inside it takes 1, which gives 0 →
        // f(variable 1, 2) and 1 → g(x).
        Placeholders[placeholder] = new Function(functionName, Array.ConvertAll(args, Substitute));
        return new Variable(placeholder);
    }

    IExpression IInterpretator<IExpression>.Variable(string name) => null;

    private string GetNewVariableName() => Placeholders.Count.ToString();

    private IExpression Substitute(IExpression expression) => expression.GetValue(this) ?? expression;
}
