/*
 * Persists one options object per TOptions type as a JSON string, using the type's short name as
 * the row name. TryGet reads and deserializes it, Add inserts only when no row exists yet, and
 * Update rewrites the JSON of an existing row; every repository access goes through the scoped
 * executor.
 */
using DORSANEX.Core.DependencyInjection;
using DORSANEX.Core.Exceptions;
using DORSANEX.Core.Localization;
using DORSANEX.Core.Options;
using DORSANEX.Core.Repository;
using Newtonsoft.Json;
using System;
using System.Linq;

namespace DORSANEX.Core.DO.Options
{
    public class DataObjectsOptionsProvider<TOptions> : IOptionsProvider<TOptions>
        where TOptions : class, new()
    {
        private readonly IInScopeExecutor<IRepository<ApplicationOptionsDto>> executor;

        public DataObjectsOptionsProvider(IInScopeExecutor<IRepository<ApplicationOptionsDto>> executor)
        {
            this.executor = executor;
        }

        private ApplicationOptionsDto GetFromRepository(IRepository<ApplicationOptionsDto> repository)
        {
            // Matches on typeof(TOptions).Name, the short name without namespace; SingleOrDefault
            // gives null when no row exists and throws if several rows share that name.
            return repository.Get()
                .SingleOrDefault(x => x.Name == typeof(TOptions).Name);
        }

        private ApplicationOptionsDto Build(TOptions options)
        {
            return new ApplicationOptionsDto
            {
                Value = JsonConvert.SerializeObject(options),
                Name = typeof(TOptions).Name
            };
        }

        public bool TryGet(out TOptions options)
        {
            options = default;

            // Runs in a read scope; a missing row leaves options at default and returns false.
            var item = this.executor.ExecuteRead(GetFromRepository);

            if (item is null)
            {
                return false;
            }

            options = JsonConvert.DeserializeObject<TOptions>(item.Value);

            return true;
        }

        public void Add(TOptions newOptions)
        {
            if (newOptions is null)
            {
                throw new ArgumentNullException(nameof(newOptions));
            }

            // The existence check runs in its own read scope, before and apart from the write
            // scope that adds the row; an existing row raises UnableToAddOptionsExceptions.
            var hasOptions = TryGet(out var _);

            if (hasOptions)
            {
                throw new UnableToAddOptionsExceptions(typeof(TOptions));
            }

            this.executor.Execute(repo =>
            {
                repo.Add(Build(newOptions));
            });
        }

        public void Update(TOptions newOptionsValues)
        {
            if (newOptionsValues is null)
            {
                throw new ArgumentNullException(nameof(newOptionsValues));
            }

            // Lookup, check and write share one write scope; only Value is replaced with the newly
            // serialized object, and the row's Name and Id stay as they are.
            this.executor.Execute(repo =>
            {
                var item = GetFromRepository(repo);

                if (item is null)
                {
                    throw new UnableToUpdateOptionsExceptions(typeof(TOptions));
                }

                item.Value = JsonConvert.SerializeObject(newOptionsValues);

                repo.Update(item);
            });
        }
    }
}
