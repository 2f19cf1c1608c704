/*
 * Wraps the per-property DTO maps gathered by a builder, keyed by target property, in a read-only
 * view.
 */
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using System.Reflection;

namespace DORSANEX.Core.Mapping.Dto;

public class DtoPropertiesMap<TDto, TEntity>
{
    public IReadOnlyDictionary<PropertyInfo, IDtoPropertyMap<TDto, TEntity>> Maps { get; }

    public DtoPropertiesMap(Dictionary<PropertyInfo, IDtoPropertyMap<TDto, TEntity>> maps)
    {
        if (maps == null)
        {
            throw new ArgumentNullException(nameof(maps));
        }

        // ReadOnlyDictionary wraps the given dictionary without copying it, so later changes to
        // that dictionary still show through.
        this.Maps = new ReadOnlyDictionary<PropertyInfo, IDtoPropertyMap<TDto, TEntity>>(maps);
    }
}
