using System.Linq.Expressions;

namespace DORSANEX.Core.Mapping
{
    internal class ExpressionParameterReplacer : ExpressionVisitor
    {
        private readonly ParameterExpression newParameter;

        public ExpressionParameterReplacer(ParameterExpression newParameter)
        {
            this.newParameter = newParameter;
        }

        protected override Expression VisitParameter(ParameterExpression node)
        {
            // Every parameter in the visited tree is replaced by the same new one, so this only
            // fits lambdas that take a single parameter.
            return newParameter;
        }
    }
}
