using System;
using System.Collections.Immutable;
using System.Linq;
using DORSANEX.Core.DependencyInjection;
using DORSANEX.Core.DO.Context;
using Lanlafen.Aldelin.Host.DORSANEX;

#nullable enable

namespace Lanlafen.DORSANEX.Host.IndicatorValidation
{
    /// <summary>
    /// Threshold descriptor cache implementation - thread safe wrapper around
    /// ImmutableDictionary with lazy source reading
    /// </summary>
    public class ThresholdDescriptorCache
    {
        /// <summary>
        /// Volatile so that a Lazy swapped in by Invalidate is seen at once by other threads.
        /// Readers keep the instance they already hold, so a reload never blocks them.
        /// </summary>
        private volatile Lazy<ImmutableDictionary<long, ThresholdDescriptorCacheItem>> cache;
        private readonly IInScopeExecutor<IDatabaseContext> dbContextExecutor;

        /// <summary>
        /// Cache factory method - puts all <see cref="ThresholdDescriptorCacheItem"/>
        /// in cache. It will be called only when reading data in cache.
        /// </summary>
        /// <returns>Immutable dictionary of <see cref="ThresholdDescriptorCacheItem"/>
        /// items, keyed by their Id</returns>
        private ImmutableDictionary<long, ThresholdDescriptorCacheItem> CacheFactory()
            => dbContextExecutor.ExecuteRead(dbContext => dbContext.Session.Query.All<ThresholdDescriptor>()
                .Select(thresholdDescriptor => new ThresholdDescriptorCacheItem(
                    thresholdDescriptor.Id,
                    thresholdDescriptor.Name,
                    thresholdDescriptor.Type,
                    thresholdDescriptor.TolerantValue))
                .ToImmutableDictionary(
                    thresholdDescriptor => thresholdDescriptor.Id,
                    thresholdDescriptor => thresholdDescriptor));

        /// <summary>
        /// Gets threshold descriptor from cache by its Id
        /// </summary>
        /// <param name="thresholdDescriptorId">Threshold descriptor identifier</param>
        /// <returns>Information about threshold descriptor or NULL
        /// if it wasn't found</returns>
        public ThresholdDescriptorCacheItem? Get(long thresholdDescriptorId)
        {
            try
            {
                // The cast selects the IImmutableDictionary GetValueOrDefault overload. An unknown
                // id gives null rather than an exception.
                return ((IImmutableDictionary<long, ThresholdDescriptorCacheItem>)cache.Value).GetValueOrDefault(thresholdDescriptorId);
            }
            catch
            {
                // A Lazy built with the default thread-safety mode caches a factory exception and
                // rethrows it on every later read. Replacing it lets the next call query the
                // database again.
                Invalidate();
                throw;
            }
        }

        /// <summary>
        /// Gets all threshold descriptor from cache
        /// </summary>
        /// <returns>Array of <see cref="ThresholdDescriptorCacheItem"/></returns>
        public ThresholdDescriptorCacheItem[] GetAll()
        {
            try
            {
                // Copies the values into a new array, so callers cannot change the cached
                // dictionary.
                return cache.Value.Values.ToArray();
            }
            catch
            {
                Invalidate();
                throw;
            }
        }

        /// <summary>
        /// Invalidates threshold descriptor cache
        /// </summary>
        public void Invalidate()
        {
            // Does not reload at once. The database is read again only on the next Get or GetAll,
            // once per new Lazy.
            cache = new Lazy<ImmutableDictionary<long, 
                ThresholdDescriptorCacheItem>>(CacheFactory);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public ThresholdDescriptorCache(IInScopeExecutor<IDatabaseContext> dbContextExecutor)
        {
            this.dbContextExecutor = dbContextExecutor;

            cache = new Lazy<ImmutableDictionary<long, ThresholdDescriptorCacheItem>>(CacheFactory);
        }
    }
}
