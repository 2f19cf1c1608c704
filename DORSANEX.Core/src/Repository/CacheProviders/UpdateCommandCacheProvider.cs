/*
 * Lists the cache keys an Update command touches. There is one key per selector whose cached
 * property on the DTO is not null, followed by a key for the DTO itself made from typeof(T) and
 * its Id. The null check and that last key are built at call time, and the selectors are read on
 * enumeration.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using DORSANEX.Core.Contracts;
using DORSANEX.Core.Mapping.Cache;
using DORSANEX.Core.Repository.Commands;

namespace DORSANEX.Core.Repository.CacheProviders
{
	public class UpdateCommandCacheProvider<T> : RepositoryCommandCacheProvider<Update<T>>
		where T : class, IIdContainer
	{
		private IDtoCacheSetup<T> cacheSetup;

		public override IEnumerable<CacheKey> GetKeysForCache(Update<T> command)
		{
			if (command == null)
				throw new ArgumentNullException(nameof(command));

			return (from selector in cacheSetup.GetCacheSelectors()
				where !selector.CachedPropertyIsNull(command.Dto)
				select new CacheKey(selector.DtoIdSelector(command.Dto), selector.EntityType))
				.Concat(
					new[] { new CacheKey(command.Dto.Id, typeof(T)) }
				);
		}

		public UpdateCommandCacheProvider(IDtoCacheSetup<T> cacheSetup)
			=> this.cacheSetup = cacheSetup;
	}
}
