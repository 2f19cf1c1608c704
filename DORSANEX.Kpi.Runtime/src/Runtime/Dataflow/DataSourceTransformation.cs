using DORSANEX.Kpi.Runtime.Evaluating;
using DORSANEX.Kpi.Runtime.Parsing;
using DORSANEX.Kpi.Runtime.Util;

namespace DORSANEX.Kpi.Runtime.Dataflow;

/// <summary>
/// Point-by-point formula; the expression's variables take the arguments' values in argument
/// order, each argument being a value name or a nested transformation.
/// </summary>
public class DataSourceTransformation : DataSourceTransformationBase
{
    private readonly IExpression expression;
    private readonly string[] variables;

    public DataSourceTransformation(IExpression expression, string[] variables, Either<string, DataSourceTransformationBase>[] arguments)
        : base(arguments)
    {
        this.expression = expression;
        this.variables = variables;
    }

    public Func<double, double> GetUnaryFunction() => x => Evaluate([x]);

    public Func<double, double, double> GetBinaryFunction() => (x, y) => Evaluate([x, y]);

    public Func<double[], double> GetMultiArgFunction() => Evaluate;

    private double Evaluate(double[] values)
    {
        var bound = new Dictionary<string, double>(variables.Length);
        for (var i = 0; i < variables.Length; i++)
            bound[variables[i]] = values[i];

        return Utility.Evaluate(expression, bound);
    }
}
