using DORSANEX.Kpi.Runtime.Compilation;
using DORSANEX.Kpi.Runtime.Evaluating;
using DORSANEX.Kpi.Runtime.Parsing;
using DORSANEX.Kpi.Runtime.Util;

namespace DORSANEX.Kpi.Runtime.Dataflow;

/// <summary>
/// Turns a derived value definition into the names it reads and a transformation tree: stateful
/// calls (avgWin, minWin, maxWin, diff, gate) become window, diff and gate transformations over
/// their first argument, and the arithmetic around them becomes point-by-point formulas. A
/// definition with an aggregating function (sum, avg, dur) is computed when totals are queried, so
/// it gets the Void transformation and no pipeline.
/// </summary>
public class DefinitionParser : IDefinitionParser<DataSourceTransformationBase>
{
    private readonly ExpressionsParser parser = new(_ => true);

    public (string[] args, DataSourceTransformationBase transform) Parse(string definition)
    {
        var expression = parser.ParseExpression(definition);
        var args = Utility.GetVariables(expression);

        if (Utility.IsAggregatingExpression(expression))
            return (args, DataSourceTransformationBase.Void);

        var (root, placeholders) = Utility.ExtractStatefulExpressions(expression);
        var transform = IsStatefulCall(root)
            ? BuildStateful(root, placeholders)
            : BuildFormula(root, placeholders);

        return (args, transform);
    }

    private static bool IsStatefulCall(IExpression expression) => expression.GetValue(new WindowFunctionDetector());

    private static DataSourceTransformationBase BuildStateful(IExpression call, Dictionary<string, IExpression> placeholders)
    {
        var detector = new WindowFunctionDetector();
        call.GetValue(detector);
        var properties = detector.WindowFunctionProperties;
        var argument = Either<string, DataSourceTransformationBase>.Create(BuildArgument(properties.Argument, placeholders));

        return properties.Name switch
        {
            StatefulFunction.AvgWin => new WinAvgTransform(argument, properties.Parameters[0], properties.ParameterAt(1)),
            StatefulFunction.MinWin => new WinMinTransform(argument, properties.Parameters[0], properties.ParameterAt(1)),
            StatefulFunction.MaxWin => new WinMaxTransform(argument, properties.Parameters[0], properties.ParameterAt(1)),
            StatefulFunction.Diff => new DataSourceDiffTransformation(
                argument,
                properties.ParameterAt(0),
                properties.ParameterAt(1) is { } idleMinutes ? (int)Math.Ceiling(idleMinutes) : null),
            StatefulFunction.Gate => new DataSourceGateTransformation(argument, properties.Parameters[0], properties.ParameterAt(1)),
            _ => throw new UnknownFunctionException(properties.Name, properties.Parameters.Length + 1)
        };
    }

    /// <summary>
    /// The blocks of stateful calls read a transformation, so a bare name becomes the identity
    /// formula over it.
    /// </summary>
    private static DataSourceTransformationBase BuildArgument(IExpression argument, Dictionary<string, IExpression> placeholders)
    {
        return argument is Variable variable && placeholders.TryGetValue(variable.Name, out var nested)
            ? BuildStateful(nested, placeholders)
            : BuildFormula(argument, placeholders);
    }

    private static DataSourceTransformationBase BuildFormula(IExpression formula, Dictionary<string, IExpression> placeholders)
    {
        var variables = Utility.GetVariables(formula);

        // A dry run with every input at zero rejects unknown functions and wrong argument counts
        // here instead of in the running pipeline.
        Utility.Evaluate(formula, variables.ToDictionary(v => v, _ => 0d));

        var arguments = Array.ConvertAll(variables, name => placeholders.TryGetValue(name, out var nested)
            ? Either<string, DataSourceTransformationBase>.Create(BuildStateful(nested, placeholders))
            : Either<string, DataSourceTransformationBase>.Create(name));

        return new DataSourceTransformation(formula, variables, arguments);
    }
}
