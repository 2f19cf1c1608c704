/*
 * Evaluates an expression tree to an EvaluationResult by recursing through its nodes. Constants
 * become constant results, variables are resolved through the supplied lookup, and operators and
 * scalar functions are combined via EvaluationResult.Apply. The variable name given to the
 * constructor is attached to each error raised here. Function and Variable are virtual so that
 * subclasses can intercept aggregating or stateful calls.
 */
using DORSANEX.Kpi.Runtime.Parsing;

namespace DORSANEX.Kpi.Runtime.Evaluating
{
    public class ExpressionEvaluator : IInterpretator<EvaluationResult>
    {
        private readonly Func<string, EvaluationResult> variables;
        private readonly string variableName;

        public ExpressionEvaluator(
            string variableName,
            Func<string, EvaluationResult> variables
        )
        {
            this.variables = variables;
            this.variableName = variableName;
        }

        public EvaluationResult BinaryExpression(string operand, IExpression left, IExpression right)
        {
            // Both sides are evaluated before combining, so errors from both operands are
            // collected together.
            var lvalue = left.GetValue(this);
            var rvalue = right.GetValue(this);
            return EvaluationResult.Apply(variableName, lvalue, rvalue, (l, r) => Utility.EvaluateBinaryFunction(operand, l, r));
        }

        public EvaluationResult Constant(double value)
        {
            return new EvaluationResult(value);
        }

        public virtual EvaluationResult Function(string name, IExpression[] args)
        {
            if (!EvaluationContext.ScalarFunctions.TryGetValue(name, out var scalarFunction))
            {
                // An unknown function name becomes an error result rather than a thrown exception.
                return new EvaluationResult(variableName, new UnknownFunctionException(name, args.Length));
            }

            var len = args.Length;

            // A null bound means there is no limit on that side. With bounds of 1 and 1, one
            // argument is accepted and two produce an UnknownFunctionException result.
            return (scalarFunction.MinArgNum ?? int.MinValue) <= len && len <= (scalarFunction.MaxArgNum ?? int.MaxValue)
                ? EvaluationResult.Apply(
                    variableName,
                    args.Select(a => a.GetValue(this)).ToArray(),
                    scalarFunction.Call)
                : new EvaluationResult(
                    variableName,
                    new UnknownFunctionException(name, args.Length));
        }

        public virtual EvaluationResult Variable(string name)
        {
            return this.variables.Invoke(name);
        }
    }
}
