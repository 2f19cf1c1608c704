/*
 * Carries either a computed AggregateValuesResult or a list of errors tagged with the variable
 * being evaluated, so failures flow up through an expression instead of throwing partway through
 * the walk. The Apply helpers combine operands: any operand errors are concatenated and returned
 * without calling the function. Otherwise the combination runs inside EvaluateSafe, which turns a
 * thrown exception into an error result. Value is where errors finally surface as exceptions.
 */
using DORSANEX.Kpi.Services;

namespace DORSANEX.Kpi.Runtime.Evaluating
{
    /// <summary>
    /// Pairs a caught exception with the name of the variable whose expression was being evaluated.
    /// </summary>
    public class EvaluationError
    {
        public readonly string Variable;

        public readonly Exception Exception;

        public EvaluationError(string variable, Exception exception)
        {
            this.Variable = variable;
            this.Exception = exception;
        }
    }

    public class EvaluationResult
    {
        public AggregateValuesResult AggregateValuesResult { get; }

        public EvaluationError[] Exceptions { get; }

        /// <summary>
        /// With no errors, Value reads the underlying aggregate value. A single error's exception
        /// is rethrown as it is, and two or more are wrapped in one AggregateException.
        /// </summary>
        public double Value
        {
            get
            {
                if (!this.Exceptions.Any())
                {
                    return this.AggregateValuesResult.Get();
                }

                throw this.Exceptions.Length > 1
                    ? new AggregateException(this.Exceptions.Select(e => e.Exception))
                    : this.Exceptions.First().Exception;
            }
        }

        public static EvaluationResult Apply(
            string variable,
            EvaluationResult l,
            EvaluationResult r,
            Func<double, double, double> func)
        {
            // Errors short-circuit the call. With one error on the left and one on the right, the
            // result holds both and func is never invoked.
            if (l.Exceptions.Length > 0 || r.Exceptions.Length > 0)
            {
                return new EvaluationResult(l.Exceptions.Concat(r.Exceptions).ToArray());
            }

            return EvaluateSafe(
                variable,
                () => (EvaluationResult)l.AggregateValuesResult.Apply(r.AggregateValuesResult, func));
        }

        public static EvaluationResult Apply(string variable, EvaluationResult[] args, Func<double[], double> func)
        {
            // Errors from every argument are gathered, in argument order, before any computation
            // runs.
            var exceptions = args.SelectMany(a => a.Exceptions).ToArray();
            if (exceptions.Length > 0)
            {
                return new EvaluationResult(exceptions);
            }

            return EvaluateSafe(
                variable,
                () => AggregateValuesResult.Apply(args.Select(a => a.AggregateValuesResult), func));
        }

        /// <summary>
        /// Any exception thrown while combining values becomes an error result tagged with the
        /// given variable.
        /// </summary>
        private static EvaluationResult EvaluateSafe(string variable, Func<EvaluationResult> p)
        {
            try
            {
                return p();
            }
            catch (Exception e)
            {
                return new EvaluationResult(new[] { new EvaluationError(variable, e) });
            }
        }

        public static implicit operator EvaluationResult(AggregateValuesResult value)
        {
            return new EvaluationResult(value);
        }

        /// <summary>
        /// Exceptions is set to an empty array so that Value and Apply treat this result as a
        /// success.
        /// </summary>
        public EvaluationResult(AggregateValuesResult value)
        {
            this.AggregateValuesResult = value;
            this.Exceptions = [];
        }

        public EvaluationResult(double value) : this(AggregateValuesResult.Constant(value))
        {
        }

        /// <summary>
        /// This constructor leaves AggregateValuesResult null, so callers must check Exceptions
        /// first, as Value does.
        /// </summary>
        public EvaluationResult(EvaluationError[] exceptions)
        {
            this.Exceptions = exceptions;
        }

        public EvaluationResult(string name, Exception exception) : this(
            [new EvaluationError(name, exception)])
        {
        }
    }
}
