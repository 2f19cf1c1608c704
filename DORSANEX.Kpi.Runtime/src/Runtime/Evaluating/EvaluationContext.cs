/*
 * Holds the fixed lookup tables that the evaluators read by name: binary operators mapped to
 * functions on doubles, scalar functions with argument-count limits, and stateful function
 * descriptors. The static constructor fills all three once, before any member is first used, and
 * every caller shares the same dictionaries.
 */
namespace DORSANEX.Kpi.Runtime.Evaluating
{
    public static class EvaluationContext
    {
        static EvaluationContext()
        {
            // Comparison and logical operators return 1 or 0 rather than bool, so their results
            // can feed further arithmetic. The | and & operators treat only positive values as
            // true, so -1 counts as false. The == and != operators compare within double.Epsilon.
            // Division by zero yields 0 instead of infinity or NaN, so 5 / 0 gives 0.
            BinaryOperators = new Dictionary<string, Func<double, double, double>>
                {
                    {">", (l, r) => l > r ? 1 : 0},
                    {">=", (l, r) => l >= r ? 1 : 0},
                    {"<", (l, r) => l < r ? 1 : 0},
                    {"<=", (l, r) => l <= r ? 1 : 0},
                    {"!=", (l, r) => Math.Abs(l - r) > double.Epsilon ? 1 : 0},
                    {"==", (l, r) => Math.Abs(l - r) <= double.Epsilon ? 1 : 0},
                    {"|", (l, r) => l > 0 || r > 0 ? 1 : 0},
                    {"&", (l, r) => l > 0 && r > 0 ? 1 : 0},
                    {"+", (l, r) => l + r},
                    {"-", (l, r) => l - r},
                    {"/", (l, r) => r == 0 ? 0 : l / r},
                    {"*", (l, r) => l * r},
                    {"^", Math.Pow}
                };

            // min and max fold over the whole argument array, while the one-argument functions
            // read only arg[0]. round uses MidpointRounding.AwayFromZero, so 2.5 gives 3 and -2.5
            // gives -3, where the default banker's rounding would give 2 and -2.
            ScalarFunctions = new Dictionary<string, ScalarFunction>
                {
                    {"min", new ScalarFunction("min", arg => arg.Min(a=>a), 2)},
                    {"max", new ScalarFunction("max", arg => arg.Max(a=>a), 2)},
                    {"abs", new ScalarFunction("abs", arg => Math.Abs(arg[0]), 1, 1)},
                    {"floor", new ScalarFunction("floor", arg => Math.Floor(arg[0]), 1, 1)},
                    {"ceil", new ScalarFunction("ceil", arg => Math.Ceiling(arg[0]), 1, 1)},
                    {"round", new ScalarFunction("round", arg => Math.Round(arg[0], MidpointRounding.AwayFromZero), 1, 1)},
                };

            // These entries hold only names and argument-count limits, with no calculation
            // attached. diff accepts one to three arguments, and the others accept two to three.
            StatefulFunctions = new Dictionary<string, StatefulFunction>
                {
                  { "avgWin", new StatefulFunction("avgWin", minArgNum:2, maxArgNum:3) },
                  { "minWin", new StatefulFunction("minWin", minArgNum:2, maxArgNum:3) },
                  { "maxWin", new StatefulFunction("maxWin", minArgNum:2, maxArgNum:3) },
                  { "diff", new StatefulFunction("diff", minArgNum:1, maxArgNum:3) },
                  { "gate", new StatefulFunction("gate", minArgNum:2, maxArgNum:3) },
                };
        }

        public static readonly Dictionary<string, Func<double, double, double>> BinaryOperators;

        public static readonly Dictionary<string, ScalarFunction> ScalarFunctions;

        public static readonly Dictionary<string, StatefulFunction> StatefulFunctions;
    }
}
