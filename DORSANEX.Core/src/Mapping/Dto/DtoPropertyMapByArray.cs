/*
 * A struct-array property map whose expression reads the source array property as it is. The
 * target receives the same array instance, because the expression makes no copy.
 */
using System.Linq.Expressions;
using System.Reflection;

namespace DORSANEX.Core.Mapping.Dto;

public class DtoPropertyMapByArray<TTarget, TSource, TValue> : DtoPropertyMap<TTarget, TSource, TValue[]>
{
    private static readonly MethodInfo CloneArrayMethod = typeof(Array).GetMethod(nameof(Array.Clone))!;

    public DtoPropertyMapByArray(
        Expression<Func<TTarget, TValue[]>> targetProperty,
        Expression<Func<TSource, TValue[]>> sourceProperty)
        : base(targetProperty, sourceProperty)
    {
    }

    protected override Expression BuildExpressionInternal(IServiceProvider provider, Expression source)
        => Expression.Property(source, this.SourceProperty);
}
