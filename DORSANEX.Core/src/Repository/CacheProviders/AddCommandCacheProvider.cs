/*
 * Lists the cache keys an Add command touches. There is one key per cache selector whose cached
 * property on the DTO is not null, built from that selector's id and entity type. The null check
 * runs at call time, while the selectors are read only when the result is enumerated.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using DORSANEX.Core.Repository.Commands;
using DORSANEX.Core.Mapping.Cache;

namespace DORSANEX.Core.Repository.CacheProviders
{
	public class AddCommandCacheProvider<TDto> : RepositoryCommandCacheProvider<Add<TDto>>
		where TDto : class
	{
		private readonly IDtoCacheSetup<TDto> cacheSetup;

		public AddCommandCacheProvider(IDtoCacheSetup<TDto> cacheSetup)
			=> this.cacheSetup = cacheSetup;

		public override IEnumerable<CacheKey> GetKeysForCache(Add<TDto> command) {
			if (command == null)
				throw new ArgumentNullException(nameof(command));

			return from selector in cacheSetup.GetCacheSelectors()
				where !selector.CachedPropertyIsNull(command.Dto)
				select new CacheKey(selector.DtoIdSelector(command.Dto), selector.EntityType);
		}
	}
}
