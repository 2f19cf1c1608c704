/*
 * Base class for one target-property assignment in a DTO map. The constructor resolves the target
 * and source lambdas to PropertyInfo and requires a setter on the target. Subclasses supply the
 * expression that computes the value from a source expression. BuildExpression rejects a null
 * source and then delegates to that expression.
 */
using System.Linq.Expressions;
using System.Reflection;

namespace DORSANEX.Core.Mapping.Dto;

public abstract class DtoPropertyMap<TTarget, TSource, TValue> : IDtoPropertyMap<TTarget, TSource>
{
    public PropertyInfo TargetProperty { get; }

    public PropertyInfo SourceProperty { get; }

    /// <summary>
    /// Only the target needs a setter, because the source property is only read.
    /// </summary>
    public DtoPropertyMap(LambdaExpression targetProperty, LambdaExpression sourceProperty)
    {
        this.TargetProperty = this.EnsureItIsPropertySelector(targetProperty);
        this.SourceProperty = this.EnsureItIsPropertySelector(sourceProperty);
        this.EnsureSetterIsExists(this.TargetProperty);
    }

    /// <summary>
    /// Receives the service provider so that nested maps can resolve their own setups. Simple
    /// subclasses ignore it.
    /// </summary>
    protected abstract Expression BuildExpressionInternal(IServiceProvider provider, Expression source);

    public Expression BuildExpression(IServiceProvider provider, Expression source)
    {
        if (source == null)
        {
            throw new ArgumentNullException(nameof(source));
        }

        return this.BuildExpressionInternal(provider, source);
    }

    protected void EnsureSetterIsExists(PropertyInfo property)
    {
        if (property.SetMethod == null)
        {
            throw new InvalidOperationException(
                $"Missing setter for property '{property}' of type '{typeof(TTarget)}'");
        }
    }

    /// <summary>
    /// Accepts only a property read directly off the lambda's parameter. x =&gt; x.Name passes. A
    /// field fails the PropertyInfo test. x =&gt; x.Address.City fails the last test, because its
    /// member expression is x.Address, not x.
    /// </summary>
    protected PropertyInfo EnsureItIsPropertySelector(LambdaExpression expression)
    {
        if (expression == null)
        {
            throw new ArgumentNullException(nameof(expression));
        }

        if (expression.Body is not MemberExpression me)
        {
            throw new InvalidOperationException(
                $"Should be selected property from input parameter '{expression.Parameters[0]}' of type '{typeof(TValue)}'. " +
                $"Invalid expression: {expression}");
        }

        if (me.Member is not PropertyInfo property)
        {
            throw new InvalidOperationException(
                $"Should be selected property from input parameter '{expression.Parameters[0]}' of type '{typeof(TValue)}'. " +
                $"Invalid expression: {me.Member}");
        }

        // Reference equality with the parameter also rejects properties of captured variables or
        // static members.
        if (me.Expression != expression.Parameters[0])
        {
            throw new InvalidOperationException(
                $"Property should be selected from input parameter '{expression.Parameters[0]}' of type '{typeof(TValue)}'. " +
                $"Invalid expression: {me.Expression}");
        }

        return property;
    }
}
