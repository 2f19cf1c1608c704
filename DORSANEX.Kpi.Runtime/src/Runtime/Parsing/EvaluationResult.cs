/*
 * Carries either an aggregate value or a list of evaluation errors, so failures in operands pass
 * through arithmetic as data instead of throwing at once. Both Apply overloads first gather the
 * errors of all their operands and run the combining function only when there are none. Any
 * exception thrown while combining is caught and stored as a single error tagged with the given
 * variable. The stored errors are thrown only when Value is read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DORSANEX.Kpi.Services;

namespace DORSANEX.Kpi.Runtime.Parsing {
    public class EvaluationResult {
        public static EvaluationResult Apply(string variable, EvaluationResult l, EvaluationResult r, Func<double, double, double> func) {
            // If either operand holds errors, the function is not run and both lists are
            // concatenated; one error on the left and two on the right yield three.
            if (l.Exceptions.Length != 0 || r.Exceptions.Length != 0)
                return new EvaluationResult(l.Exceptions.Concat(r.Exceptions).ToArray());
            return EvaluateSafe(variable, () => l.AggregateValuesResult.Apply(r.AggregateValuesResult, func));
        }
        
        public static EvaluationResult Apply(string variable, IEnumerable<EvaluationResult> args, Func<double[], double> func) {
            var exceptions = args.SelectMany(a => a.Exceptions).ToArray();
            if (exceptions.Length != 0)
                return new EvaluationResult(exceptions);
            return EvaluateSafe(variable, () => AggregateValuesResult.Apply(args.Select(a => a.AggregateValuesResult), func));
        }
        
        private static EvaluationResult EvaluateSafe(string variable, Func<EvaluationResult> p) {
            try {
                return p();
            } catch (Exception ex) {
                return new EvaluationResult(new[] { new EvaluationError(variable, ex) });
            }
        }
        
        public static implicit operator EvaluationResult(AggregateValuesResult value) => new EvaluationResult(value);
        
        public EvaluationResult(AggregateValuesResult value) {
            AggregateValuesResult = value;
            Exceptions = Array.Empty<EvaluationError>();
        }

        public EvaluationResult(double value) : this(AggregateValuesResult.Constant(value)) { }

        /// <summary>
        /// This constructor does not set AggregateValuesResult, so a result built here should only
        /// be read through Exceptions.
        /// </summary>
        public EvaluationResult(EvaluationError[] exceptions) {
            Exceptions = exceptions;
        }

        public EvaluationResult(string name, Exception exception) : this(new[] { new EvaluationError(name, exception) }) { }
        
        /// <summary>
        /// A single error is rethrown as its own exception, while two or more are wrapped together
        /// in one AggregateException.
        /// </summary>
        public double Value =>
            Exceptions.Any() 
                ? throw (Exceptions.Length > 1 ? new AggregateException(Exceptions.Select(e => e.exception)) : Exceptions.First().exception)
                : AggregateValuesResult.Get();

        public AggregateValuesResult AggregateValuesResult { get; }
        
        public EvaluationError[] Exceptions { get; }
    }
}
