/*
 * Collects the distinct variable names an expression refers to by walking the tree. A variable
 * yields a one-name set and a constant an empty set, while binary nodes and function calls merge
 * their children's sets. Function names themselves are never included.
 */
namespace DORSANEX.Kpi.Runtime.Parsing
{
    public class VariableExtractor : IInterpretator<HashSet<string>>
    {
        public HashSet<string> BinaryExpression(
            string operand,
            IExpression left,
            IExpression right
        )
        {
            // The left child's set is extended in place. Each visit returns a new set, so no other
            // caller holds it.
            var result = left.GetValue(this);
            UnionUpdate(result, right.GetValue(this));
            return result;
        }

        public HashSet<string> Constant(double value)
        {
            return new HashSet<string>();
        }

        public HashSet<string> Function(string v, IExpression[] arg)
        {
            var result = new HashSet<string>();

            // The SelectMany is enumerated lazily inside UnionUpdate. A name used in several
            // arguments appears only once in the result.
            var arguments = arg.SelectMany(a => a.GetValue(this));
            UnionUpdate(result, arguments);

            return result;
        }

        public HashSet<string> Variable(string name)
        {
            return new HashSet<string>([name]);
        }

        private static void UnionUpdate(HashSet<string> set, IEnumerable<string> newItems)
        {
            foreach (var item in newItems)
            {
                set.Add(item);
            }
        }
    }
}
