/*
 * Builds entity-to-DTO property maps through fluent Set overloads, and each overload picks a map
 * class by the shape of the property type. Value types, nullable value types and strings copy the
 * source value. Struct arrays pass the source array through. EntityReference targets take only the
 * Id of an IIdContainer source. SetByMap nests another DTO map, which is resolved later from the
 * service provider. Build wraps the collected dictionary in a DtoPropertiesMap.
 */
using System.Linq.Expressions;
using System.Reflection;
using DORSANEX.Core.Contracts;

namespace DORSANEX.Core.Mapping.Dto;

public class DtoPropertiesMapBuilder<TDto, TEntity>
{
    /// <summary>
    /// Keyed by target PropertyInfo, so each DTO property holds at most one map.
    /// </summary>
    private Dictionary<PropertyInfo, IDtoPropertyMap<TDto, TEntity>> maps =
        new Dictionary<PropertyInfo, IDtoPropertyMap<TDto, TEntity>>();

    /// <summary>
    /// The map constructor has already checked both selectors by the time this runs. A second map
    /// for the same target property throws instead of overwriting the first, and the builder is
    /// returned for chaining.
    /// </summary>
    private DtoPropertiesMapBuilder<TDto, TEntity> SetMap(IDtoPropertyMap<TDto, TEntity> map)
    {
        if (this.maps.TryGetValue(map.TargetProperty, out _))
        {
            throw new InvalidOperationException(
                $"Mapping for property '{map.TargetProperty.Name}' of type '{typeof(TDto)}' from type '{typeof(TEntity)}' already exists");
        }

        this.maps[map.TargetProperty] = map;
        return this;
    }

    public DtoPropertiesMapBuilder<TDto, TEntity> Set<TValue>(
        Expression<Func<TDto, TValue>> dtoProperty,
        Expression<Func<TEntity, TValue>> entityProperty)
        where TValue : struct
    {
        return this.SetMap(new DtoPropertyMapByValue<TDto, TEntity, TValue>(dtoProperty, entityProperty));
    }

    /// <summary>
    /// This overload exists because the struct constraint excludes Nullable types, so a lambda
    /// returning int? cannot bind to the first overload.
    /// </summary>
    public DtoPropertiesMapBuilder<TDto, TEntity> Set<TValue>(
        Expression<Func<TDto, TValue?>> dtoProperty,
        Expression<Func<TEntity, TValue?>> entityProperty)
        where TValue : struct
    {
        return this.SetMap(new DtoPropertyMapByValue<TDto, TEntity, TValue?>(dtoProperty, entityProperty));
    }

    public DtoPropertiesMapBuilder<TDto, TEntity> Set<TValue>(
        Expression<Func<TDto, TValue[]>> dtoProperty,
        Expression<Func<TEntity, TValue[]>> entityProperty)
        where TValue : struct
    {
        return this.SetMap(new DtoPropertyMapByArray<TDto, TEntity, TValue>(dtoProperty, entityProperty));
    }

    public DtoPropertiesMapBuilder<TDto, TEntity> Set(
        Expression<Func<TDto, string?>> dtoProperty,
        Expression<Func<TEntity, string?>> entityProperty)
    {
        // string? and string are the same runtime type, so this map is closed over string.
        return this.SetMap(new DtoPropertyMapByValue<TDto, TEntity, string>(dtoProperty, entityProperty));
    }

    /// <summary>
    /// With isNullable false, the generated expression reads Id without first testing the source
    /// reference for null.
    /// </summary>
    public DtoPropertiesMapBuilder<TDto, TEntity> Set(
        Expression<Func<TDto, EntityReference?>> dtoProperty,
        Expression<Func<TEntity, IIdContainer?>> entityProperty,
        bool isNullable = true)
    {
        return this.SetMap(new DtoPropertyMapByReference<TDto, TEntity>(dtoProperty, entityProperty, isNullable));
    }

    /// <summary>
    /// The nested DTO is built from the IDtoMapSetup registered for these two reference types when
    /// the expression is generated.
    /// </summary>
    public DtoPropertiesMapBuilder<TDto, TEntity> SetByMap<TDtoReference, TEntityReference>(
        Expression<Func<TDto, TDtoReference?>> dtoProperty,
        Expression<Func<TEntity, TEntityReference?>> entityProperty,
        bool isNullable = true)
        where TDtoReference : IIdContainer
        where TEntityReference : IIdContainer
    {
        return this.SetMap(new DtoPropertyMapByReferenceMap<TDto, TEntity, TDtoReference, TEntityReference>(dtoProperty, entityProperty, isNullable));
    }

    public DtoPropertiesMap<TDto, TEntity> Build()
    {
        // The builder's own dictionary is passed in, not a copy, so Set calls made after Build
        // also change the built map.
        return new DtoPropertiesMap<TDto, TEntity>(this.maps);
    }
}
