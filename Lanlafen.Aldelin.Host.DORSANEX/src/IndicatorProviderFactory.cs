/*
 * Chooses where indicator values are stored, based on the configured storage type, and builds
 * fresh providers for one indicator on demand. The constructor decides once between disabled
 * storage, file and memory storage, or TimescaleDB. GetIndicatorProviders then returns new
 * providers on each call, which the caller must dispose, and EvaluateFromEach wraps that cycle for
 * one-off queries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DORSANEX.Core.Settings.Model;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public sealed class IndicatorProviderFactory : IAsyncDisposable
    {
        private readonly bool isDisabled;
        private readonly IDbIndicatorStore dbIndicatorStore;
        private readonly IStringSetting indicatorLogFolder;

        public List<IIndicatorProvider> GetIndicatorProviders(IndicatorSimpleModel indicator)
        {
            if (isDisabled)
            {
                return new List<IIndicatorProvider>();
            }

            // A database store replaces both the memory and file providers. Without one, each
            // indicator gets a memory provider and a file provider that writes under
            // indicatorLogFolder.
            return dbIndicatorStore != null
                ? new List<IIndicatorProvider>(1) { new IndicatorDbProvider(indicator, dbIndicatorStore) }
                : new List<IIndicatorProvider>(2) { new IndicatorMemoryProvider(indicator), new IndicatorFileProvider(indicator, indicatorLogFolder) };
        }

        public T[] EvaluateFromEach<T>(IndicatorSimpleModel indicator, Func<IIndicatorProvider, T> evaluator)
        {
            var providers = GetIndicatorProviders(indicator);
            if (providers.Count == 0) return Array.Empty<T>();

            try
            {
                // ToArray forces the lazy Select to run before the finally block disposes the
                // providers. Null results are dropped, so the array can be shorter than the
                // provider list.
                return providers.Select(evaluator).Where(result => result != null).ToArray();
            }
            finally
            {
                foreach (var provider in providers)
                {
                    // Weak disposal keeps the shared in-memory history that
                    // IndicatorMemoryProvider holds for the indicator.
                    provider.Dispose(weak: true);
                }
            }
        }

        public async ValueTask DisposeAsync()
        {
            if (dbIndicatorStore != null)
            {
                await dbIndicatorStore.DisposeAsync();
            }
        }

        public IndicatorProviderFactory(
            IOptions<DorsanexHostOptions> dorsanexOptions, 
            DorsanexSettings dorsanexSettings, 
            ILoggerFactory loggerFactory)
        {
            indicatorLogFolder = dorsanexSettings.Indicators.IndicatorLogFolder;

            var indicatorStorageOptions = dorsanexOptions.Value.IndicatorStorage;
            switch (indicatorStorageOptions.Type)
            {
                case IndicatorStorageType.None:
                    isDisabled = true;
                    break;
                case IndicatorStorageType.Filesystem:
                    // Leaving the store null is what later selects the memory and file providers.
                    dbIndicatorStore = null;
                    break;
                case IndicatorStorageType.TimescaleDb:
                    dbIndicatorStore = new TimescaleDbIndicatorStore(indicatorStorageOptions.ConnectionString, dorsanexSettings, loggerFactory);
                    break;
                default:
                    throw new InvalidOperationException($"{indicatorStorageOptions.Type} indicator storage is not supported.");
            }
        }
    }
}
