/*
 * Yields one key per Remove command, built from its id and DtoType. Because the method is an
 * iterator, the null check runs only when the result is first enumerated.
 */
using System;
using System.Collections.Generic;

using DORSANEX.Core.Repository.Commands;

namespace DORSANEX.Core.Repository.CacheProviders
{
	public class RemoveCommandCacheProvider<T> : RepositoryCommandCacheProvider<Remove<T>>
	{
		public override IEnumerable<CacheKey> GetKeysForCache(Remove<T> command)
		{
			if (command == null)
				throw new ArgumentNullException(nameof(command));

			yield return new CacheKey(command.Id, command.DtoType);
		}
	}
}
