/*
 * Shared helpers for analysing and evaluating parsed expressions: function lookup, variable
 * extraction, aggregation checks, stateful-call extraction, binary operator evaluation and
 * ordering of variable formulas by dependency. Most analyses pass a fresh interpreter to
 * IExpression.GetValue, which walks the tree and returns that interpreter's result.
 */
using DORSANEX.Kpi.Contracts;
using DORSANEX.Kpi.Runtime.Parsing;

namespace DORSANEX.Kpi.Runtime.Evaluating;

public static class Utility
{
    public static readonly Dictionary<string, Aggregation> AggregatingFunctionsMap = new()
    {
        {@"sum", Aggregation.Sum},
        {@"avg", Aggregation.Average},
        {@"dur", Aggregation.Duration}
    };
    public static IEnumerable<string> AggregatingFunctionNames => AggregatingFunctionsMap.Keys;

    public static bool TryPickStatefulFunction(string functionName, int argsCount, out StatefulFunction function)
    {
        // An unknown name returns false, so callers treat it as an ordinary function. A known name
        // with an argument count outside its inclusive bounds throws instead.
        if (!EvaluationContext.StatefulFunctions.TryGetValue(functionName, out function))
            return false;
        if (argsCount < function.MinArgNum || function.MaxArgNum < argsCount)
            throw new UnknownFunctionException(functionName, argsCount);
        return true;
    }

    public static Aggregation AggregationForFunction(string functionName)
    {
        if (!AggregatingFunctionsMap.TryGetValue(functionName, out var aggregation))
            throw new NotImplementedException($"Unimplemented aggregation function {functionName}");
        return aggregation;
    }

    public static string[] GetVariables(IExpression expression) =>
        expression.GetValue(new VariableExtractor()).ToArray();

    public static bool IsAggregatingExpression(IExpression expression) => expression.GetValue(new AggregationDetector());

    public static AggregationValidationResult
        IsAggregatingValidExpression(string variableName, IExpression expression, Func<string, IExpression> variables) =>
        expression.GetValue(new AggregationValidatingDetector(variableName, variables));

    public static (IExpression expression, Dictionary<string, IExpression> placeholders) ExtractStatefulExpressions(
        IExpression expression)
    {
        var transformer = new TransformExpression();
        // Constants and bare variables come back null and are kept as they are.
        var result = expression.GetValue(transformer) ?? expression;
        // When the whole expression is a single stateful call, it becomes placeholder 0.
        // Unwrapping returns the call itself and leaves Placeholders holding only the calls nested
        // inside it.
        if (result is Variable {Name: "0"})
        {
            result = transformer.Placeholders["0"];
            transformer.Placeholders.Remove("0");
        }

        return (result, transformer.Placeholders);
    }

    public static EvaluationResult ValidateAggregation(string variableName, IExpression expression,
        Func<string, EvaluationResult> variables, AggregationCallback aggregationCallback) =>
        expression.GetValue(new ExpressionAggregationValidationEvaluator(variableName, variables, aggregationCallback));

    public static EvaluationResult EvaluateAggregation(string variableName, IExpression expression,
        Func<string, EvaluationResult> variables, AggregationCallback aggregationCallback) =>
        expression.GetValue(new ExpressionAggregatingEvaluator(variableName, variables, aggregationCallback));
    
    public static double Evaluate(IExpression expression, Dictionary<string, DORSANEX.Kpi.Services.AggregateValuesResult> variables) =>
        expression.GetValue(new ExpressionEvaluator("", name => variables[name])).Value;

    public static double Evaluate(IExpression expression, Dictionary<string, double> variables) =>
        expression.GetValue(
                new ExpressionEvaluator("", name => DORSANEX.Kpi.Services.AggregateValuesResult.Constant(variables[name]))).
                   Value;

    public static double EvaluateBinaryFunction(string name, double l, double r)
    {
        // NaN coalescing: NaN ?? 4 gives 4, while 3 ?? 4 gives 3.
        if (name == "??") return double.IsNaN(l) ? r : l;

        // Gate: 1 ? 5 gives 5, but 0 ? 5 and NaN ? 5 give NaN, because NaN > 0 is false.
        if (name == "?") return l > 0 ? r : double.NaN;

        // NaN in either operand returns NaN before the operator lookup, so an unknown operator is
        // reported only for numeric operands.
        if (double.IsNaN(l) || double.IsNaN(r))
            return double.NaN;

        if (!EvaluationContext.BinaryOperators.TryGetValue(name, out var function))
            throw new UnknownOperatorException(name);
        return function(l, r);
    }

    public static VariableDependencies TopologicalSort(VariableFormula[] variableFormulas)
    {
        var parser = new ExpressionsParser(_ => true);
        // Formulas that share a name are merged, so that name depends on the union of their
        // variables.
        var formulas = variableFormulas.GroupBy(f => f.Name).ToDictionary(
                                                                          gr => gr.Key, gr => gr.SelectMany(
                                                                                                            variable =>
                                                                                                                GetVariables(
                                                                                                                    parser
                                                                                                                       .ParseExpression(
                                                                                                                            variable
                                                                                                                               .Formula))));
        var sortedOrder = new List<string>();
        var independent = new HashSet<string>();

        while (true)
        {
            // Repeatedly takes the first name, in default string order, whose dependencies include
            // no unsorted formula. For a = x + b and b = y this yields b and then a, with x and y
            // as independent inputs.
            var satisfiedKey = formulas.Keys.Order().FirstOrDefault(k => formulas[k].All(dep => !formulas.ContainsKey(dep)));
            if (satisfiedKey == null)
                break;
            // Dependencies that are already sorted are skipped, so only names that have no formula
            // become independent.
            foreach (var key in formulas[satisfiedKey].Where(v => !formulas.ContainsKey(v) && !sortedOrder.Contains(v)))
                independent.Add(key);
            sortedOrder.Add(satisfiedKey);
            formulas.Remove(satisfiedKey);
        }

        var cyclicDependencies = new List<string[]>();
        // The remaining names have no valid order. Each walk follows the first dependency that is
        // still unprocessed and removes every name it visits, stopping at a name already removed
        // or at one with no unprocessed dependency.
        while (formulas.Count != 0)
        {
            var key = formulas.Keys.First();
            var cyclicSortedOrder = new List<string>();
            while (formulas.TryGetValue(key, out var dependency))
            {
                var dependentKey = dependency.FirstOrDefault(dep => formulas.ContainsKey(dep));
                if (dependentKey == null)
                    break;
                cyclicSortedOrder.Add(key);
                formulas.Remove(key);
                key = dependentKey;
            }

            if (cyclicSortedOrder.Count != 0)
            {
                // The stopping name closes the chain: a = a + 1 records [a, a], and a and b that
                // depend on each other, walked from a, record [a, b].
                cyclicSortedOrder.Add(key);
                cyclicDependencies.Add(cyclicSortedOrder.ToArray());
            }

            // A name whose dependencies were all consumed by earlier walks is removed here without
            // appearing in any output list.
            formulas.Remove(key);
        }

        return new()
        {
            SortedDependentVariables = sortedOrder.ToArray(),
            IndependentVariables = independent.Order().ToArray(),
            CyclicDependencies = cyclicDependencies.ToArray()
        };
    }
}
