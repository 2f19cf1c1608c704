/*
 * Reads configuration data for storage sync, with each method running its query inside a read
 * scope from the executor.
 */
using DORSANEX.Core.DependencyInjection;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Domain;
using DORSANEX.Kpi.Services;

namespace DORSANEX.Kpi.Entities.Services;

public class StorageSyncService(IInScopeExecutor<IDatabaseContext> dbContextExecutor) : IStorageSyncService
{
    /// <summary>
    /// Returns the ids of configurations whose storage matches, or an empty array if none do.
    /// </summary>
    public long[] GetConfigurationIds(long storageId) =>
        dbContextExecutor.ExecuteRead(dbContext =>
            dbContext.Session.Query.All<Configuration>()
            .Where(r => r.Storage.Id == storageId)
            .Select(r => r.Id)
            .ToArray());

    public (long[] equipmentIds, long[] valueIds) GetEquipmentAndValueIds(long configurationId) =>
        dbContextExecutor.ExecuteRead(dbContext =>
        {
            var conf = dbContext.Session.Query.All<Configuration>().FirstOrDefault(c => c.Id == configurationId);

            // An unknown configuration id gives two empty arrays, not null, and value ids list
            // basic values before derived ones.
            return conf == null
                ? (Array.Empty<long>(), Array.Empty<long>())
                : (
                        conf.Equipment.Select(e => e.EquipmentId).ToArray(),
                        conf.BasicValues.Select(e => e.Id).Concat(conf.DerivedValues.Select(e => e.Id)).ToArray()
                    );
        });
}
