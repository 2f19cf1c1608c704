/*
 * Thread-safe store of resolved autoclassification settings, keyed by structural unit id; the
 * settings service fills it on reads and empties it on every write.
 */
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;

using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class DowntimeAutoclassificationSettingsCache
    {
        private readonly ConcurrentDictionary<long, DowntimeAutoclassificationSettingsViewModel> cache = new ConcurrentDictionary<long, DowntimeAutoclassificationSettingsViewModel>();

        public bool TryGetValue(long structuralUnitId, [NotNullWhen(true)] out DowntimeAutoclassificationSettingsViewModel? settings)
        {
            return cache.TryGetValue(structuralUnitId, out settings);
        }

        /// <summary>
        /// Returns false and keeps the existing entry when the id is already cached, so the first
        /// stored settings win until Clear. Callers get the stored instance back, so changes made
        /// to it are seen by later readers.
        /// </summary>
        public bool TryAdd(long structuralUnitId, DowntimeAutoclassificationSettingsViewModel settings)
        {
            return cache.TryAdd(structuralUnitId, settings);
        }

        public void Clear()
        {
            cache.Clear();
        }
    }
}
