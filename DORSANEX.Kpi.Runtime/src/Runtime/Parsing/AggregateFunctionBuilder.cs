/*
 * Exceptions that report an unknown function name or argument count, an unknown operator, or an
 * aggregation function applied to a complex expression. Each puts its arguments both in the
 * message and in Exception.Data under fixed keys, so handlers can read them without parsing text.
 */
using System;
using System.Linq.Expressions;
using static System.Linq.Enumerable;

namespace DORSANEX.Kpi.Runtime.Parsing
{
    public class UnknownFunctionException : Exception
    {
        public UnknownFunctionException(string function, int args)
            : base($"Unknown function {function} or unsupported arguments count {args}")
        {
            Data.Add("function", function);
            Data.Add("args", args);
        }
    }

    public class UnknownOperatorException : Exception
    {
        public UnknownOperatorException(string @operator)
            : base("Unknown operator " + @operator)
        {
            Data.Add("operator", @operator);
        }
    }

    public class AggregationFunctionInvocationException : Exception
    {
        public AggregationFunctionInvocationException(string functionName)
            : base("Aggregation function " + functionName + " can not be applied to complex expressions")
        {
            Data.Add("functionName", functionName);
        }
    }
}
