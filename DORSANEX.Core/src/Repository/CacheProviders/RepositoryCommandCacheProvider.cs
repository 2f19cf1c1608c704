/*
 * Base for per-command cache providers. The non-generic interface method casts the command to
 * TCommand, so a command of any other type throws InvalidCastException.
 */
using System.Collections.Generic;
using DORSANEX.Core.Repository.Commands;

namespace DORSANEX.Core.Repository.CacheProviders
{
	public abstract class RepositoryCommandCacheProvider<TCommand> : IRepositoryCommandCacheProvider
		where TCommand : IRepositoryCommand
	{
		public abstract IEnumerable<CacheKey> GetKeysForCache(TCommand command);

		IEnumerable<CacheKey> IRepositoryCommandCacheProvider.GetKeysForCache(IRepositoryCommand command)
			=> GetKeysForCache((TCommand)command);
	}
}
