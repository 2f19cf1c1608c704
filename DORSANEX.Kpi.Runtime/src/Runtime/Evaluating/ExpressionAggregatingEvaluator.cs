/*
 * Extends the plain evaluator so that aggregating function calls go to a caller-supplied callback,
 * which receives the variable name and the aggregation for that function instead of a locally
 * computed value. All other functions fall back to the base scalar-function handling.
 */
using DORSANEX.Kpi.Runtime.Parsing;

namespace DORSANEX.Kpi.Runtime.Evaluating
{
    public class ExpressionAggregatingEvaluator : ExpressionEvaluator
    {
        private readonly AggregationCallback aggregationCallback;

        public ExpressionAggregatingEvaluator(
            string variableName,
            Func<string, EvaluationResult> variables,
            AggregationCallback aggregationCallback): base(variableName, variables)
        {
            this.aggregationCallback = aggregationCallback;
        }

        public override EvaluationResult Function(string functionName, IExpression[] args)
        {
            if (!Utility.AggregatingFunctionsMap.ContainsKey(functionName))
            {
                return base.Function(functionName, args);
            }

            // Unlike the base class, which returns errors as results, these misuses throw. An
            // aggregating call needs exactly one argument, and that argument must be a bare
            // variable, so f(a + b) is rejected.
            if (args.Length != 1)
            {
                throw new UnknownFunctionException(functionName, args.Length);
            }

            if (args[0] is not Variable variable)
            {
                throw new AggregationFunctionInvocationException(functionName);
            }

            return this.aggregationCallback.Invoke(
                variable.Name,
                Utility.AggregationForFunction(functionName));
        }
    }
}
