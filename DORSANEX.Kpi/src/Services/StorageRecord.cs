/*
 * Pairs a storage id with its connection string, as StorageTypeResolver lists them.
 */
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Kpi.Contracts;

namespace DORSANEX.Kpi.Services
{
    public record StorageRecord(long Id, string ConnectionString);
}
