/*
 * Walks an expression tree and returns true when any function call in it is an aggregating
 * function. Constants and variables never count, and a binary node is true when either side is.
 */
using DORSANEX.Kpi.Runtime.Parsing;

namespace DORSANEX.Kpi.Runtime.Evaluating
{
    public class AggregationDetector : IInterpretator<bool>
    {
        public bool BinaryExpression(string operand, IExpression left, IExpression right)
        {
            return left.GetValue(this) || right.GetValue(this);
        }

        public bool Constant(double value)
        {
            return false;
        }

        public bool Function(string functionName, IExpression[] args)
        {
            // The arguments are visited only when the name itself is not aggregating. A nested
            // call such as f(g(x)) is still true when g is aggregating.
            return Utility.AggregatingFunctionsMap.ContainsKey(functionName)
                || args.Any(a => a.GetValue(this));
        }

        public bool Variable(string name)
        {
            return false;
        }
    }
}
