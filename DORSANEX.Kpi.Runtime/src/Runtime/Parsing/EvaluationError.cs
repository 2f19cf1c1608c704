/*
 * Pairs the name of the variable being evaluated with the exception raised while evaluating it.
 */
using System;

namespace DORSANEX.Kpi.Runtime.Parsing {
    public class EvaluationError {
        public readonly string variable;
        
        public readonly Exception exception;
        
        public EvaluationError(string variable, Exception exception) {
            this.variable = variable;
            this.exception = exception;
        }
    }
}
