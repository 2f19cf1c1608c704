/*
 * Checks expressions without running stateful functions. A call whose name and argument count
 * match a stateful function evaluates its arguments only to collect their errors, then yields an
 * empty result. All other calls go through the aggregating evaluator.
 */
using DORSANEX.Kpi.Runtime.Parsing;
using DORSANEX.Kpi.Services;

namespace DORSANEX.Kpi.Runtime.Evaluating
{
    public class ExpressionAggregationValidationEvaluator : ExpressionAggregatingEvaluator
    {
        public ExpressionAggregationValidationEvaluator(
            string variableName,
            Func<string, EvaluationResult> variables,
            AggregationCallback aggregationCallback)
            : base(variableName, variables, aggregationCallback)
        {
        }

        public override EvaluationResult Function(string functionName, IExpression[] args)
        {
            if (!Utility.TryPickStatefulFunction(functionName, args.Length, out var _))
            {
                return base.Function(functionName, args);
            }

            // The arguments are still evaluated so that unknown variables or bad nested calls
            // inside them are reported.
            EvaluationError[] exceptions = args.Select(a => a.GetValue(this))
                .SelectMany(r => r.Exceptions)
                .ToArray();
            return exceptions.Any() ? new EvaluationResult(exceptions) : new EvaluationResult(AggregateValuesResult.Empty);
        }
    }
}
