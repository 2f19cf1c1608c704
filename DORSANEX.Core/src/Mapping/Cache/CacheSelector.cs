/*
 * Bundles an entity type with two delegates over a DTO: one reads its long id, and the other tests
 * whether a cached property is null. The constructor rejects a null argument of any kind.
 */
namespace DORSANEX.Core.Mapping.Cache;

public class CacheSelector<TDto>
{
    public Func<TDto, bool> CachedPropertyIsNull { get; }

    public Func<TDto, long> DtoIdSelector { get; }

    public Type EntityType { get; }

    public CacheSelector(Type entityType, Func<TDto, long> dtoIdSelector, Func<TDto, bool> cachedPropertyIsNull)
    {
        this.EntityType = entityType ?? throw new ArgumentNullException(nameof(entityType));
        this.DtoIdSelector = dtoIdSelector ?? throw new ArgumentNullException(nameof(dtoIdSelector));
        this.CachedPropertyIsNull = cachedPropertyIsNull ?? throw new ArgumentNullException(nameof(cachedPropertyIsNull));
    }
}
