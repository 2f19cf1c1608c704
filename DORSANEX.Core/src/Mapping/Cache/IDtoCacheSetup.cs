/*
 * Declares, for a DTO type, the selectors used for caching it.
 */
namespace DORSANEX.Core.Mapping.Cache;

public interface IDtoCacheSetup<TDto>
{
    CacheSelector<TDto>[] GetCacheSelectors();
}
