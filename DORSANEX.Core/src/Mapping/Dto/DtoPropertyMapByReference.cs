/*
 * Maps an IIdContainer source property to an EntityReference target. It builds new EntityReference
 * { Id = source.Prop.Id }, and when isNullable is true it wraps that in a null test.
 */
using System.Linq.Expressions;
using System.Reflection;
using DORSANEX.Core.Contracts;

namespace DORSANEX.Core.Mapping.Dto;

public class DtoPropertyMapByReference<TTarget, TSource> : DtoPropertyMap<TTarget, TSource, EntityReference>
{
    private readonly bool isNullable;

    public DtoPropertyMapByReference(
        Expression<Func<TTarget, EntityReference?>> targetProperty,
        Expression<Func<TSource, IIdContainer?>> sourceProperty,
        bool isNullable = true)
        : base(targetProperty, sourceProperty)
    {
        this.isNullable = isNullable;
    }

    protected override Expression BuildExpressionInternal(IServiceProvider provider, Expression source)
    {
        var sourcePropertyExpression = Expression.Property(source, this.SourceProperty);
        // Id is looked up by name on the source property's declared type, so that type must expose
        // a property named Id.
        var id = Expression.Property(sourcePropertyExpression, nameof(EntityReference.Id));
        var newTarget = Expression.New(typeof(EntityReference));
        var idAssignment = Expression.Bind(typeof(EntityReference).GetProperty(nameof(EntityReference.Id))!, id);
        Expression result = Expression.MemberInit(newTarget, idAssignment);

        // Without this guard, a null source reference fails when the in-memory expression reads
        // Id. With the guard, the target gets null.
        if (this.isNullable)
        {
            result = Expression.Condition(
                Expression.Equal(sourcePropertyExpression, Expression.Constant(null, this.SourceProperty.PropertyType)),
                Expression.Constant(null, typeof(EntityReference)),
                result);
        }

        return result;
    }
}
