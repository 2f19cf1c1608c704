/*
 * Chooses a storage implementation for a connection string by asking each registered IStorageType
 * in priority order to connect. A storage id is first turned into its connection string through a
 * scoped repository. GetStoragesAndConnections lists every stored storage as a StorageRecord.
 */
using DORSANEX.Core.DependencyInjection;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Kpi.Contracts;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DORSANEX.Kpi.Services
{
    public class StorageTypeResolver
    {
        private readonly IStorageType[] storages;
        private readonly IInScopeExecutor<IReadRepository<Storage>> inScopeExecutor;

        public IStorageConnection SelectStorageForConnection(string connection)
        {
            ConnectionProperties connectionProperties = new(connection);
            // Select is lazy, so TryConnectTo is called only until the first non-null result: with
            // priorities 1 and 2, if type 1 connects, type 2 is never asked.
            var selectedStorageConnection = storages.OrderBy(s => s.Priority)
                .Select(s => s.TryConnectTo(connectionProperties))
                .FirstOrDefault(v => v is not null);
            return selectedStorageConnection ?? throw new InvalidOperationException($"No acceptable storage found for connection: {connection}");
        }

        public IStorageConnection SelectStorageForConnection(long storageId)
        {
            string connectionString = null;
            // The connection string is passed out of the callback through the captured local.
            inScopeExecutor.Execute(repo => connectionString = repo.Get(storageId).ConnectionString);
            return SelectStorageForConnection(connectionString);
        }

        public IEnumerable<StorageRecord> GetStoragesAndConnections()
        {
            // ToArray runs the query inside the callback instead of returning a deferred query.
            return inScopeExecutor.ExecuteRead(repo => repo.Get().Select(storage => new StorageRecord(storage.Id, storage.ConnectionString)).ToArray());
        }

        public StorageTypeResolver(IEnumerable<IStorageType> storages, IInScopeExecutor<IReadRepository<Storage>> inScopeExecutor)
        {
            this.storages = storages.ToArray();
            this.inScopeExecutor = inScopeExecutor;
        }
    }
}
