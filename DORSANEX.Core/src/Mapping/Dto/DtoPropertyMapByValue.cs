/*
 * A property map that copies a value. Its expression reads the source property, and the shared
 * TValue of both lambdas makes its type match the target's.
 */
using System.Linq.Expressions;

namespace DORSANEX.Core.Mapping.Dto;

public class DtoPropertyMapByValue<TTarget, TSource, TValue> : DtoPropertyMap<TTarget, TSource, TValue>
{
    public DtoPropertyMapByValue(
        Expression<Func<TTarget, TValue>> targetProperty,
        Expression<Func<TSource, TValue>> sourceProperty)
        : base(targetProperty, sourceProperty)
    {
    }

    protected override Expression BuildExpressionInternal(IServiceProvider provider, Expression source)
        => Expression.Property(source, this.SourceProperty);
}
