/*
 * Maps GenericDto<TEntity> to TEntity and back. Toward the entity, each public instance property
 * declared on TEntity itself is set from the DTO's value of the same name, or from the property
 * type's default when that value is absent, and the four EventLogBase fields come from fixed DTO
 * properties. Toward the DTO only Id is copied. The per-property registrations are compiled once
 * per TEntity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using DORSANEX.Core.Mapping;
using DORSANEX.Core.Mapping.Dto;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace DORSANEX.Adapter.Core.EventLogging;

public class GenericDtoMapSetup<TEntity> : MapSetup<TEntity, GenericDto<TEntity>>
    where TEntity : EventLogBase
{
    /// <summary>
    /// The static initializer runs once per closed generic type, so the reflection and compilation
    /// cost is paid on first use.
    /// </summary>
    private static readonly List<Action<PropertiesMapBuilder<TEntity, GenericDto<TEntity>>>> entitySetters =
        BuildEntitySetters().ToList();

    private static IEnumerable<Action<PropertiesMapBuilder<TEntity, GenericDto<TEntity>>>> BuildEntitySetters()
    {
        var builderType = typeof(PropertiesMapBuilder<TEntity, GenericDto<TEntity>>);
        foreach (var property in typeof(TEntity).GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
        {
            var builderParamExp = Expression.Parameter(builderType);
            var setMethod = builderType.GetMethod(nameof(PropertiesMapBuilder<TEntity, GenericDto<TEntity>>.Set))!
                .MakeGenericMethod(property.PropertyType);
            var entityPropertyParamExp = Expression.Parameter(typeof(TEntity));
            var entityPropertyExpression = Expression.Lambda(Expression.Property(entityPropertyParamExp, property),
                entityPropertyParamExp);
            var dtoParamExp = Expression.Parameter(typeof(GenericDto<TEntity>));
            // Boxed default used when the DTO lacks the key, for example 0 for an int property or
            // null for a reference type.
            var defaultValueExpression = Expression.Lambda<Func<object?>>(
                Expression.Convert(Expression.Default(property.PropertyType), typeof(object)));
            var defaultValue = defaultValueExpression.Compile();
            // The lookup result is cast to the property type, so a stored value of another type,
            // such as a boxed long for an int property, throws InvalidCastException when mapped.
            var getValueFromDtoExp = Expression.Lambda(
                Expression.Convert(
                    Expression.Invoke(
                        Expression.Constant((
                            Func<GenericDto<TEntity>, object?>)(x =>
                                !x.TryGetValue(property.Name, out var val) ? defaultValue() : val)),
                        dtoParamExp),
                    property.PropertyType),
                dtoParamExp);
            // Equivalent to builder => builder.Set(e => e.Prop, d => (TProp)lookup(d)), with TProp
            // the property's type.
            Expression<Action<PropertiesMapBuilder<TEntity, GenericDto<TEntity>>>> expression =
                Expression.Lambda<Action<PropertiesMapBuilder<TEntity, GenericDto<TEntity>>>>(
                    Expression.Call(
                        builderParamExp,
                        setMethod,
                        entityPropertyExpression,
                        getValueFromDtoExp),
                    builderParamExp);
            yield return expression.Compile();
        }
    }

    public override PropertiesMap<TEntity, GenericDto<TEntity>> GetEntityPropertiesMapping()
    {
        var builder = PropertiesMapBuilder();
        // Generic values are registered first, then the fixed base fields.
        entitySetters.ForEach(set => set(builder));

        return builder
            .Set(x => x.DriverIdentifier, x => x.DriverId)
            .Set(x => x.DriverStateIdentifier, x => x.EventId)
            .Set(x => x.TimeStamp, x => x.TimeStamp)
            .Set(x => x.Number, x => x.Number)
            .Build();
    }

    public override DtoPropertiesMap<GenericDto<TEntity>, TEntity> GetMappingToDto()
    {
        return new DtoPropertiesMapBuilder<GenericDto<TEntity>, TEntity>()
            .Set(x => x.Id, x => x.Id)
            .Build();
    }
}
