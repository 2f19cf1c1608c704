using System.Collections.Generic;
using System.Linq.Expressions;

namespace DORSANEX.Core.Mapping
{
    internal class ExpressionParameterReplacer : ExpressionVisitor
    {
        private readonly ParameterExpression newParameter;
        private readonly HashSet<ParameterExpression> innerParameters = new HashSet<ParameterExpression>();

        public ExpressionParameterReplacer(ParameterExpression newParameter)
        {
            this.newParameter = newParameter;
        }

        protected override Expression VisitLambda<T>(Expression<T> node)
        {
            foreach (var p in node.Parameters) innerParameters.Add(p);
            try { return base.VisitLambda(node); }
            finally { foreach (var p in node.Parameters) innerParameters.Remove(p); }
        }

        protected override Expression VisitParameter(ParameterExpression node)
        {
            // Every parameter in the visited tree that is not declared by a nested lambda is
            // replaced by the same new one, so this only fits lambdas that take a single parameter.
            if (innerParameters.Contains(node)) return node;
            return newParameter;
        }
    }
}
