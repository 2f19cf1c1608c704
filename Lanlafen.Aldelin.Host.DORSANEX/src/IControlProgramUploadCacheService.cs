/*
 * A Guid-keyed store of upload data sets with an indexer, a count, the list of keys, and try-style
 * add, get and remove methods.
 */
using System;
using System.Collections.Generic;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public interface IControlProgramUploadCacheService
    {
        public IEnumerable<Guid> Keys { get; }

        public int Count { get; }

        UploadDataSet this[Guid key] { get; set; }

        bool TryAdd(Guid key, UploadDataSet value);

        bool TryGetValue(Guid key, out UploadDataSet value);

        bool TryRemove(Guid key, out UploadDataSet value);

        /// <summary>
        /// The parameter is named sessionId, so the keys are upload session ids.
        /// </summary>
        bool ContainsKey(Guid sessionId);
    }
}
