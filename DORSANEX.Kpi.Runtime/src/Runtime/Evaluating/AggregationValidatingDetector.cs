/*
 * Classifies an expression as Constant, Timeline, Aggregation or Error by walking its tree, so
 * that per-point values and aggregated values are never mixed. Variables are resolved through the
 * supplied lookup and classified recursively. A stack holds the names currently being expanded and
 * catches circular references; the constructor pushes the root variable, so a direct
 * self-reference is also caught.
 */
using DORSANEX.Kpi.Runtime.Parsing;

namespace DORSANEX.Kpi.Runtime.Evaluating;

public class AggregationValidatingDetector : IInterpretator<AggregationValidationResult>
{
    private readonly Stack<string> variablesChain = new();
    private readonly Func<string, IExpression> variables;

    public AggregationValidatingDetector(string variable, Func<string, IExpression> variables)
    {
        this.variables = variables;
        variablesChain.Push(variable);
    }

    public AggregationValidationResult BinaryExpression(string operand, IExpression left, IExpression right)
    {
        var leftAggregation = left.GetValue(this);
        var rightAggregation = right.GetValue(this);
        // Constant adopts the other side's class. Timeline combined with Aggregation in either
        // order gives Error, so x + sum(x) fails while sum(x) / 2 stays Aggregation.
        return leftAggregation switch
        {
            AggregationValidationResult.Error => AggregationValidationResult.Error,
            AggregationValidationResult.Constant => rightAggregation,
            AggregationValidationResult.Timeline => rightAggregation switch
            {
                AggregationValidationResult.Timeline or AggregationValidationResult.Constant
                    => AggregationValidationResult.Timeline,
                _ => AggregationValidationResult.Error,
            },
            AggregationValidationResult.Aggregation => rightAggregation switch
            {
                AggregationValidationResult.Timeline or AggregationValidationResult.Error
                    => AggregationValidationResult.Error,
                _ => AggregationValidationResult.Aggregation,
            },

            _ => AggregationValidationResult.Error,
        };
    }

    public AggregationValidationResult Constant(double value) => AggregationValidationResult.Constant;

    public AggregationValidationResult Function(string functionName, IExpression[] args)
    {
        var argsAggregation = args.Select(a => a.GetValue(this)).ToArray();
        if (argsAggregation.Contains(AggregationValidationResult.Error))
            return AggregationValidationResult.Error;

        if (Utility.AggregatingFunctionsMap.ContainsKey(functionName))
        {
            // An aggregating function needs exactly one Timeline argument, so sum(x) passes while
            // sum(3) and sum(sum(x)) give Error.
            if (args.Length != 1 || argsAggregation.First() != AggregationValidationResult.Timeline)
                return AggregationValidationResult.Error;
            return AggregationValidationResult.Aggregation;
        }

        // Other functions follow their arguments. With no Aggregation argument, including
        // all-constant or empty argument lists, the result is Timeline; with no Timeline argument
        // it is Aggregation.
        if (argsAggregation.All(v => v != AggregationValidationResult.Aggregation))
            return AggregationValidationResult.Timeline;

        if (argsAggregation.All(v => v != AggregationValidationResult.Timeline))
            return AggregationValidationResult.Aggregation;

        return AggregationValidationResult.Error;
    }

    public AggregationValidationResult Variable(string name)
    {
        var containsInChain = variablesChain.Contains(name);
        // The name is pushed before the check, so the exception carries the whole path, top first.
        variablesChain.Push(name);
        if (containsInChain)
            throw new CircularDependencyException(variablesChain.ToArray());

        try
        {
            // A name for which the lookup returns null counts as Timeline.
            return variables(name)?.GetValue(this) ?? AggregationValidationResult.Timeline;
        }
        finally
        {
            variablesChain.Pop();
        }
    }
}
