/*
 * Yields the cache keys associated with a repository command, for internal use.
 */
using System.Collections.Generic;
using DORSANEX.Core.Repository.Commands;

namespace DORSANEX.Core.Repository.CacheProviders;

internal interface IRepositoryCommandCacheProvider
{
    IEnumerable<CacheKey> GetKeysForCache(IRepositoryCommand command);
}
