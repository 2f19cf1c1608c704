/*
 * Parses and evaluates numeric KPI expressions by walking an IExpression tree with interpreter
 * visitors, each producing a different result type from the same tree. Evaluator holds the
 * operator precedence table, the parser built from it, the scalar function table and the
 * aggregating function names. Each public method creates a fresh visitor and calls GetValue on the
 * root. The visitors collect variables, detect or validate aggregation, detect window functions,
 * pull stateful calls out into numbered placeholders, and compute values. NaN stands for an absent
 * value: ?? falls back past it, ? produces it, and the other binary operators pass it on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DORSANEX.Kpi.Services;
using DORSANEX.Kpi.Runtime.Evaluating;

namespace DORSANEX.Kpi.Runtime.Parsing;

public class Evaluator
{
    /// <summary>
    /// Aggregating function names and their Aggregation kind. AggregationDetector,
    /// AggregationValidatingDetector and ExpressionAggregatingEvaluator all consult this map; the
    /// validator and the evaluator accept only single-argument calls.
    /// </summary>
    private static readonly Dictionary<string, Aggregation> aggregatingFunctionsMap = new Dictionary<string, Aggregation>()
    {
        ["sum"] = Aggregation.Sum,
        ["avg"] = Aggregation.Average,
        ["dur"] = Aggregation.Duration
    };

    /// <summary>
    /// Scalar functions with optional arity bounds, where null means no limit on that side.
    /// ExpressionEvaluator.Function checks the bounds, so min and max need at least two arguments
    /// and the rest exactly one. Round sends midpoints away from zero, so round(2.5) is 3 and
    /// round(-2.5) is -3.
    /// </summary>
    public readonly Dictionary<string, (Func<double[], double> method, int? minArgs, int? maxArgs)> ScalarFunctions = new()
    {
        {
            "min", (
                arg => arg.Min(),
                2,
                null
            )
        },
        {
            "max", (
                arg => arg.Max(),
                2,
                null
            )
        },
        {
            "abs", (
                arg => Math.Abs(arg[0]),
                1,
                1
            )
        },
        {
            "floor", (
                arg => Math.Floor(arg[0]),
                1,
                1
            )
        },
        {
            "ceil", (
                arg => Math.Ceiling(arg[0]),
                1,
                1
            )
        },
        {
            "round", (
                arg => Math.Round(arg[0], MidpointRounding.AwayFromZero),
                1,
                1
            )
        }
    };

    public IEnumerable<string> AggregatingFunctionNames => aggregatingFunctionsMap.Keys;

    public IEnumerable<string> ScalarFunctionNames => ScalarFunctions.Keys;

    public ExpressionsParser Parser { get; }

    public string[][] PrecedenceTable { get; }

    public Evaluator()
    {
        // Each inner array is one group of operators handed to the parser. Every operator that
        // ExpressionEvaluator computes, meaning the BinaryOperators keys plus ?? and ?, appears
        // here.
        PrecedenceTable = new[]
        {
            new[] { "^" },
            new[] { "*", "/" },
            new[] { "+", "-" },
            new[] { ">=", "<=", ">", "<", "==", "!=" },
            new[] { "&" },
            new[] { "|" },
            new[] { "??", "?" }
        };
        // The first argument is a predicate that returns true for every input.
        Parser = new ExpressionsParser(_ => true, PrecedenceTable);
    }

    public string[] GetVariables(IExpression expression)
    {
        // Names are distinct because a HashSet collects them, and the array follows the set's
        // enumeration order, not the order they appear in the text. Function names are not
        // included.
        return expression.GetValue(new VariableExtractor()).ToArray();
    }

    public bool IsAggregatingExpression(IExpression expression)
    {
        // True if sum, avg or dur appears anywhere in the tree, including inside other calls'
        // arguments.
        return expression.GetValue(new AggregationDetector());
    }

    public AggregationValidationResult IsAggregatingValidExpression(string variableName, IExpression expression, Func<string, IExpression?> variables)
    {
        // A variable for which the lookup returns null counts as Timeline. Can throw
        // CircularDependencyException when variable definitions refer back to one another.
        return expression.GetValue(new AggregationValidatingDetector(variableName, variables));
    }

    /// <summary>
    /// Binary nodes require both sides to be stateful, so for a stateful call s(x) the expression
    /// s(x) + 1 is false. The out value is whatever the detector last assigned, or its default if
    /// no stateful call was visited.
    /// </summary>
    public bool IsStatefullExpression(IExpression expression, out WindowFunctionProperties windowFunctionProperties)
    {
        var detector = new WindowFunctionDetector(this);
        var result = expression.GetValue(detector);
        windowFunctionProperties = detector.WindowFunctionProperties;
        return result;
    }

    /// <summary>
    /// Replaces each stateful call with a Variable named by the placeholder count and returns the
    /// rewritten tree with the name-to-call map. For example, s(x, 1) + 2 becomes Variable "0" + 2
    /// with {"0": s(x, 1)}. When the root itself became "0", it is unwrapped back to the call,
    /// leaving the map without that entry.
    /// </summary>
    public (IExpression, Dictionary<string, IExpression>) ExtractStatefulExpressions(IExpression expression)
    {
        var te = new TransformExpression();
        // The visitor returns null for a bare constant or variable root, meaning nothing was
        // rewritten.
        var exp = expression.GetValue(te) ?? expression;
        if (exp is Variable { Name: "0" })
        {
            exp = te.Placeholders["0"];
            te.Placeholders.Remove("0");
        }

        return (exp, te.Placeholders);
    }

    public EvaluationResult ValidateAggregation(string variableName, IExpression expression,
        Func<string, EvaluationResult> variables, AggregationCallback aggregationCallback)
    {
        // Uses the validating subclass: stateful calls are not computed, and aggregating calls
        // still go to the callback.
        return expression.GetValue(new ExpressionAggregationVaidationEvaluator(this, variableName, variables, aggregationCallback));
    }

    public EvaluationResult EvaluateAggregation(string variableName, IExpression expression,
        Func<string, EvaluationResult> variables, AggregationCallback aggregationCallback)
    {
        return expression.GetValue(new ExpressionAggregatingEvaluator(this, variableName, variables, aggregationCallback));
    }

    public double Evaluate(IExpression expression, Dictionary<string, AggregateValuesResult> variables)
    {
        // The variable name is empty, and a name missing from the dictionary makes the lookup
        // throw KeyNotFoundException.
        return expression.GetValue(new ExpressionEvaluator(this, "", name => variables[name])).Value;
    }

    public double Evaluate(IExpression expression, Dictionary<string, double> variables)
    {
        // Each plain double is wrapped as a constant aggregate value before evaluation.
        return expression.GetValue(new ExpressionEvaluator(this, "", name => AggregateValuesResult.Constant(variables[name]))).Value;
    }

    /// <summary>
    /// Returns null for names that are not stateful functions. A known name called with an argument
    /// count outside its bounds throws instead of returning null.
    /// </summary>
    public static StatefullFunctionProps? MatchStatefullFunction(string functionName, int argsCount)
    {
        var definition = StatefullFunctionProps.TryGetDefinition(functionName);
        if (definition != null)
        {
            if (argsCount < definition.minArgs || definition.maxArgs < argsCount)
            {
                throw new UnknownFunctionException(functionName, argsCount);
            }

            return definition;
        }

        return null;
    }

    /// <summary>
    /// Gathers variable names bottom-up; each call returns a new set, so the left set can safely be
    /// reused as the accumulator.
    /// </summary>
    private class VariableExtractor : IInterpretator<HashSet<string>>
    {
        public HashSet<string> BinaryExpression(string operand, IExpression left, IExpression right)
        {
            var set = left.GetValue(this);
            UnionUpdate(set, right.GetValue(this));
            return set;
        }

        public HashSet<string> Constant(double value)
        {
            return new HashSet<string>();
        }

        public HashSet<string> Function(string v, IExpression[] arg)
        {
            var result = new HashSet<string>();
            UnionUpdate(result, arg.SelectMany(a => a.GetValue(this)));
            return result;
        }

        public HashSet<string> Variable(string name)
        {
            return new HashSet<string>()
            {
                name
            };
        }

        private void UnionUpdate(HashSet<string> set, IEnumerable<string> newItems)
        {
            foreach (var item in newItems)
            {
                set.Add(item);
            }
        }
    }

    /// <summary>
    /// Comparisons and logic return 1 or 0, and &amp; and | treat only positive values as true, so
    /// -1 &amp; 1 is 0. Division by zero yields 0 rather than infinity: 5 / 0 gives 0.
    /// </summary>
    private static readonly Dictionary<string, Func<double, double, double>> BinaryOperators = new()
    {
        [">"] = (l, r) => l > r ? 1 : 0,
        [">="] = (l, r) => l >= r ? 1 : 0,
        ["<"] = (l, r) => l < r ? 1 : 0,
        ["<="] = (l, r) => l <= r ? 1 : 0,
        ["!="] = (l, r) => l != r ? 1 : 0,
        ["=="] = (l, r) => l == r ? 1 : 0,
        ["|"] = (l, r) => l > 0 || r > 0 ? 1 : 0,
        ["&"] = (l, r) => l > 0 && r > 0 ? 1 : 0,
        ["+"] = (l, r) => l + r,
        ["-"] = (l, r) => l - r,
        ["/"] = (l, r) => r == 0 ? 0d : l / r,
        ["*"] = (l, r) => l * r,
        ["^"] = (l, r) => Math.Pow(l, r)
    };

    private class ExpressionEvaluator : IInterpretator<EvaluationResult>
    {
        /// <summary>
        /// ?? and ? are checked before the NaN guard because they must see NaN operands. For
        /// example, NaN ?? 3 gives 3, 2 ?? 3 gives 2, 0 ? 7 gives NaN and 2 ? 7 gives 7.
        /// </summary>
        private static double EvaluateBinaryFunction(string name, double l, double r)
        {
            if (name == "??")
            {
                return double.IsNaN(l) ? r : l;
            }

            if (name == "?")
            {
                return l > 0 ? r : double.NaN;
            }

            if (double.IsNaN(l) || double.IsNaN(r))
            {
                return double.NaN;
            }

            // An operator missing from the table throws, whereas an unknown function returns an
            // error result.
            if (!BinaryOperators.TryGetValue(name, out var method))
            {
                throw new UnknownOperatorException(name);
            }

            return method(l, r);
        }

        private readonly Func<string, EvaluationResult> variables;

        private readonly Evaluator evaluator;
        private readonly string variableName;

        public ExpressionEvaluator(Evaluator evaluator, string variableName, Func<string, EvaluationResult> variables)
        {
            this.variables = variables;
            this.evaluator = evaluator;
            this.variableName = variableName;
        }

        public EvaluationResult BinaryExpression(string operand, IExpression left, IExpression right)
        {
            // Both operands are fully evaluated before EvaluationResult.Apply combines them with
            // the operator captured in the lambda.
            return EvaluationResult.Apply(variableName, left.GetValue(this), right.GetValue(this), (l, r) => EvaluateBinaryFunction(operand, l, r));
        }

        public EvaluationResult Constant(double value)
        {
            return new EvaluationResult(value);
        }

        /// <summary>
        /// Null bounds are widened to the int extremes before the arity check. An unknown name or a
        /// wrong argument count becomes an EvaluationResult carrying UnknownFunctionException, not
        /// a thrown exception. Aggregating and stateful names fall into that case here unless a
        /// subclass handles them first.
        /// </summary>
        public virtual EvaluationResult Function(string v, IExpression[] args)
        {
            if (evaluator.ScalarFunctions.TryGetValue(v, out var definition))
            {
                if ((definition.minArgs ?? int.MinValue) <= args.Length && args.Length <= (definition.maxArgs ?? int.MaxValue))
                {
                    return EvaluationResult.Apply(variableName, args.Select(a => a.GetValue(this)).ToArray(), definition.method);
                }
            }

            return new EvaluationResult(variableName, new UnknownFunctionException(v, args.Length));
        }

        public virtual EvaluationResult Variable(string name)
        {
            return variables(name);
        }
    }

    private class AggregationDetector : IInterpretator<bool>
    {
        public bool BinaryExpression(string operand, IExpression left, IExpression right)
        {
            // Short-circuits, so the right side is skipped once the left contains an aggregation.
            return left.GetValue(this) || right.GetValue(this);
        }

        public bool Constant(double value)
        {
            return false;
        }

        public bool Function(string functionName, IExpression[] args)
        {
            return aggregatingFunctionsMap.ContainsKey(functionName) ||
                   args.Any(a => a.GetValue(this));
        }

        public bool Variable(string name)
        {
            return false;
        }
    }

    /// <summary>
    /// Constant comes from literals, Timeline from unresolved variables and ordinary calls,
    /// Aggregation from an aggregating call over a timeline, and Error from invalid mixes.
    /// </summary>
    public enum AggregationValidationResult
    {
        Timeline,
        Aggregation,
        Error,
        Constant
    }

    private class AggregationValidatingDetector : IInterpretator<AggregationValidationResult>
    {
        private readonly Func<string, IExpression?> variables;

        /// <summary>
        /// Names currently being expanded; it is seeded with the validated variable itself, so a
        /// definition that refers to itself is caught.
        /// </summary>
        protected Stack<string> variablesChain = new();

        public AggregationValidatingDetector(string variable, Func<string, IExpression?> variables)
        {
            this.variables = variables;
            variablesChain.Push(variable);
        }

        /// <summary>
        /// Combination rules: sum(x) + 1 gives Aggregation, 1 + x takes the right side and gives
        /// Timeline, x + sum(y) gives Error, and 1 + 2 stays Constant.
        /// </summary>
        public AggregationValidationResult BinaryExpression(string operand, IExpression left, IExpression right)
        {
            var l = left.GetValue(this);
            var r = right.GetValue(this);
            return l switch
            {
                AggregationValidationResult.Error => AggregationValidationResult.Error,
                AggregationValidationResult.Constant => r,
                AggregationValidationResult.Timeline => r is AggregationValidationResult.Timeline or AggregationValidationResult.Constant
                    ? AggregationValidationResult.Timeline
                    : AggregationValidationResult.Error,
                AggregationValidationResult.Aggregation => r is AggregationValidationResult.Error or AggregationValidationResult.Timeline
                    ? AggregationValidationResult.Error
                    : AggregationValidationResult.Aggregation,
                _ => AggregationValidationResult.Error
            };
        }

        public AggregationValidationResult Constant(double value)
        {
            return AggregationValidationResult.Constant;
        }

        /// <summary>
        /// Any Error argument makes the call an Error. An aggregating call needs exactly one
        /// Timeline argument, so sum(1) and sum(sum(x)) are Errors. Other calls are Timeline when
        /// no argument is an Aggregation, even abs(2), then Aggregation when no argument is a
        /// Timeline, and Error when they mix.
        /// </summary>
        public AggregationValidationResult Function(string functionName, IExpression[] args)
        {
            var array = args.Select(a => a.GetValue(this)).ToArray();
            if (array.Contains(AggregationValidationResult.Error))
            {
                return AggregationValidationResult.Error;
            }

            if (aggregatingFunctionsMap.ContainsKey(functionName))
            {
                if (args.Length == 1 && array.First() == AggregationValidationResult.Timeline)
                {
                    return AggregationValidationResult.Aggregation;
                }

                return AggregationValidationResult.Error;
            }

            if (array.All(v => v != AggregationValidationResult.Aggregation))
            {
                return AggregationValidationResult.Timeline;
            }

            if (array.All(v => v != AggregationValidationResult.Timeline))
            {
                return AggregationValidationResult.Aggregation;
            }

            return AggregationValidationResult.Error;
        }

        public AggregationValidationResult Variable(string name)
        {
            // The name is pushed before the throw so the reported chain ends with the repeat. With
            // a = b and b = a, validating a throws with the stack [a, b, a], most recent first.
            var any = variablesChain.Contains(name);
            variablesChain.Push(name);
            if (any)
            {
                throw new CircularDependencyException(variablesChain.ToArray());
            }

            // The finally pop lets siblings reuse a variable, as in x + x, without being mistaken
            // for a cycle.
            try
            {
                var expression = variables(name);
                return expression?.GetValue(this) ?? AggregationValidationResult.Timeline;
            }
            finally
            {
                variablesChain.Pop();
            }
        }
    }

    /// <summary>
    /// Returns null for leaves to mean "unchanged", and Substitute falls back to the original node.
    /// Stateful calls are moved into Placeholders under the names "0", "1" and so on.
    /// </summary>
    private class TransformExpression : IInterpretator<IExpression?>
    {
        public Dictionary<string, IExpression> Placeholders = new();

        private readonly Evaluator evaluator = new();

        IExpression? IInterpretator<IExpression?>.BinaryExpression(string operand, IExpression left, IExpression right)
        {
            return new BinaryExpression(operand, Substitute(left), Substitute(right));
        }

        IExpression? IInterpretator<IExpression?>.Constant(double value)
        {
            return null;
        }

        /// <summary>
        /// Arguments are substituted before the name is chosen, so nested stateful calls get lower
        /// numbers: in s(t(x)), t becomes "0" and s becomes "1".
        /// </summary>
        IExpression? IInterpretator<IExpression?>.Function(string functionName, IExpression[] args)
        {
            var statefullFunctionProps = MatchStatefullFunction(functionName, args.Length);
            var function = new Function(functionName, Array.ConvertAll(args, Substitute));
            if (statefullFunctionProps != null)
            {
                var newVariableName = GetNewVariableName();
                // Arguments after the first must contain no variables, because
                // WindowFunctionDetector evaluates them as constants.
                if (args.Skip(1).SelectMany(evaluator.GetVariables).Any())
                {
                    throw new AggregationFunctionInvocationException(functionName);
                }

                Placeholders[newVariableName] = function;
                return new Variable(newVariableName);
            }

            return function;
        }

        IExpression? IInterpretator<IExpression?>.Variable(string name)
        {
            return null;
        }

        /// <summary>
        /// Names come from the current count; entries are only added during the traversal, so each
        /// name is unique.
        /// </summary>
        private string GetNewVariableName()
        {
            return Placeholders.Count.ToString();
        }

        private IExpression Substitute(IExpression expression)
        {
            return expression.GetValue(this) ?? expression;
        }
    }

    private class WindowFunctionDetector : IInterpretator<bool>
    {
        private readonly Evaluator evaluator;

        public WindowFunctionDetector(Evaluator evaluator)
        {
            this.evaluator = evaluator;
        }

        public WindowFunctionProperties WindowFunctionProperties { get; private set; }

        public bool BinaryExpression(string operand, IExpression left, IExpression right)
        {
            // Both sides are required, and && skips the right side when the left is false.
            return left.GetValue(this) && right.GetValue(this);
        }

        public bool Constant(double value)
        {
            return false;
        }

        public bool Function(string functionName, IExpression[] args)
        {
            var statefullFunctionProps = MatchStatefullFunction(functionName, args.Length);
            if (statefullFunctionProps != null)
            {
                if (args.Skip(1).SelectMany(evaluator.GetVariables).Any())
                {
                    throw new AggregationFunctionInvocationException(functionName);
                }

                // Evaluated with an empty variable map, which works because the check above
                // rejected any variable in these arguments.
                var array = args.Skip(1)
                    .Select(arg => evaluator.Evaluate(arg, new Dictionary<string, AggregateValuesResult>())).ToArray();
                // The first argument is stored, not visited; each later stateful call that is
                // visited overwrites these properties.
                WindowFunctionProperties = new WindowFunctionProperties(args[0], statefullFunctionProps.name, array);
                return true;
            }

            // ConvertAll visits every argument without short-circuiting, so every nested stateful
            // call is reached.
            return Array.ConvertAll(args, expr => expr.GetValue(this)).Any(b => b);
        }

        public bool Variable(string name)
        {
            return false;
        }
    }

    private class ExpressionAggregatingEvaluator : ExpressionEvaluator
    {
        private static Aggregation AggregationForFunction(string functionName)
        {
            if (!aggregatingFunctionsMap.TryGetValue(functionName, out var value))
            {
                throw new NotImplementedException("Unimplemented aggregation function " + functionName);
            }

            return value;
        }

        private readonly AggregationCallback aggregationCallback;

        public ExpressionAggregatingEvaluator(Evaluator evaluator, string variableName, Func<string, EvaluationResult> variables, AggregationCallback aggregationCallback)
            : base(evaluator, variableName, variables)
        {
            this.aggregationCallback = aggregationCallback;
        }

        /// <summary>
        /// An aggregating call must have exactly one argument that is a bare variable, so sum(x *
        /// 2) throws. Its value comes from the callback, given the variable name and the mapped
        /// Aggregation.
        /// </summary>
        public override EvaluationResult Function(string functionName, IExpression[] args)
        {
            if (aggregatingFunctionsMap.ContainsKey(functionName))
            {
                if (args.Length != 1)
                {
                    throw new UnknownFunctionException(functionName, args.Length);
                }

                if (args[0] is not Variable variable)
                {
                    throw new AggregationFunctionInvocationException(functionName);
                }

                return aggregationCallback(variable.Name, AggregationForFunction(functionName));
            }

            return base.Function(functionName, args);
        }
    }

    private class ExpressionAggregationVaidationEvaluator : ExpressionAggregatingEvaluator
    {
        public ExpressionAggregationVaidationEvaluator(Evaluator evaluator, string variableName, Func<string, EvaluationResult> variables,
            AggregationCallback aggregationCallback)
            : base(evaluator, variableName, variables, aggregationCallback)
        {
        }

        /// <summary>
        /// Stateful calls are not computed: their arguments are evaluated only to collect
        /// exceptions, and an empty value is returned when there are none. Aggregating calls inside
        /// those arguments still invoke the callback.
        /// </summary>
        public override EvaluationResult Function(string functionName, IExpression[] args)
        {
            var statefullFunctionProps = MatchStatefullFunction(functionName, args.Length);
            if (statefullFunctionProps != null)
            {
                var errors = args.Select(a => a.GetValue(this)).SelectMany(r => r.Exceptions).ToArray();
                if (!errors.Any())
                {
                    return new EvaluationResult(AggregateValuesResult.Empty);
                }

                return new EvaluationResult(errors);
            }

            return base.Function(functionName, args);
        }
    }
}
