/*
 * Executes batches of repository commands through services resolved from the service provider.
 * ExecuteCommands first collects cache keys from one provider per command type and hands each
 * owner type's ids to its cache initializer. It then runs every command through its handler in
 * array order and returns the results in that same order. Handler and provider lookups walk up a
 * command's base types and remember the matched service type per command type.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Extensions.DependencyInjection;

using DORSANEX.Core.Repository.Commands;
using DORSANEX.Core.Repository.CacheProviders;
using DORSANEX.Core.Repository.CommandHandlers;

namespace DORSANEX.Core.Repository
{
	public class RepositoryAdapter : IRepositoryAdapter
	{
		private readonly IServiceProvider serviceProvider;

		/// <summary>
		/// These caches are static, so the service type resolved for a command type is shared by
		/// every adapter instance.
		/// </summary>
		private static readonly ConcurrentDictionary<Type, Type> handlersTypeCache = new ConcurrentDictionary<Type, Type>();
		private static readonly ConcurrentDictionary<Type, Type> cacheInitializersTypeCache = new ConcurrentDictionary<Type, Type>();
		private static readonly ConcurrentDictionary<Type, Type> cacheProvidersTypeCache = new ConcurrentDictionary<Type, Type>();

		private TInterface GetImplementation<TInterface>(Type commandType, Type implementationType, ConcurrentDictionary<Type, Type> cache)
		{
			if (cache.TryGetValue(commandType, out var type)) {
				return (TInterface)serviceProvider.GetRequiredService(type);
			}

			var commandTypeToTry = commandType;

			object implementation;

			// Tries the command type first, then each base type up to but not including object.
			// For Add<Foo> it tries the implementation for Add<Foo>, then the one for
			// RepositoryCommand<Foo>, and throws if neither is registered.
			do {
				type = implementationType.MakeGenericType(commandTypeToTry);
				implementation = serviceProvider.GetService(type);
				commandTypeToTry = commandTypeToTry.BaseType;
			} while (commandTypeToTry != typeof(object) && implementation == null);

			if (implementation == null) {
				throw new InvalidOperationException($"No service for type '{typeof(TInterface)}`1[{commandType}]' has been registered.");
			}

			// When threads race, GetOrAdd keeps the first stored type, and the service is resolved
			// again for that type.
			type = cache.GetOrAdd(commandType, type);

			implementation = serviceProvider.GetService(type);

			return (TInterface)implementation;
		}

		private IEnumerable<CacheKey> GetKeysForCache(IRepositoryCommand[] commands)
		{
			var cacheProvidersPerCommand = 
				from command in commands
				group command by command.GetType() into commandsPerType
				select new
				{
					Provider = GetImplementation<IRepositoryCommandCacheProvider>(commandsPerType.Key, typeof(RepositoryCommandCacheProvider<>), cacheProvidersTypeCache),
					Commands = commandsPerType
				};
			
			foreach (var perTypeItem in cacheProvidersPerCommand) {
				foreach (var command in perTypeItem.Commands) {
					foreach (var key in perTypeItem.Provider.GetKeysForCache(command))
						yield return key;
				}
			}
		}

		private IRepositoryCommandHandler ResolveCommandHandler(IRepositoryCommand command)
			=> GetImplementation<IRepositoryCommandHandler>(command.GetType(), typeof(RepositoryCommandHandler<>), handlersTypeCache);

		private void InitializeCache(IEnumerable<CacheKey> objectsToCache)
		{
			// Ids are grouped per owner type but not deduplicated: keys Foo:1, Foo:2 and Bar:7
			// give Foo's initializer [1, 2] and Bar's [7].
			foreach (var group in objectsToCache.GroupBy(x => x.CacheOwnerType, x => x.Id)) {
				var cacheInitializerType = cacheInitializersTypeCache.GetOrAdd(
					group.Key,
					key => typeof(IRepositoryCacheInitializer<>).MakeGenericType(key));

				var initializer = (IRepositoryCacheInitializer)serviceProvider.GetRequiredService(cacheInitializerType);

				initializer.InitializeCache(group.ToArray());
			}
		}

		public IRepositoryCommand[] ExecuteCommands(IRepositoryCommand[] commands)
		{
			InitializeCache(GetKeysForCache(commands));
			return commands.Select(command => ResolveCommandHandler(command).Execute(command)).ToArray();
		}

		public RepositoryAdapter(IServiceProvider serviceProvider)
			=> this.serviceProvider = serviceProvider;
	}
}
