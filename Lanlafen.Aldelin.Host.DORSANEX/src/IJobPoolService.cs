/*
 * Job pool management: listing, reading, creating, updating and removing pools, adding and
 * removing production jobs, reordering jobs in a pool, and querying jobs by pool.
 */
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public interface IJobPoolService
{
    IdNameModel[] GetJobPools();

    JobPoolShortWithMaxOrderModel[] GetJobPoolsWithMaxOrder();

    JobPoolModel Get(long id);

    JobPool Create(CreateOrEditJobPoolRequest request);

    JobPool Update(long jobPoolId, CreateOrEditJobPoolRequest request);

    void Remove(long jobPoolId);

    /// <summary>
    /// Single-job add with an optional order and optional start and end bounds.
    /// </summary>
    void AddJobToPool(long jobPoolId, long jobId, int? order, DateTimeOffset? startNotEarlierThan, DateTimeOffset? endNotEarlierThan);

    /// <summary>
    /// Batch add by production job ids, returning a response object instead of nothing.
    /// </summary>
    AddJobsToPoolResponse AddJobsToPool(long jobPoolId, params long[] productionJobIds);

    void RemoveJobsFromPool(long jobPoolId, params long[] productionJobIds);

    /// <summary>
    /// Takes no pool id, unlike RemoveJobsFromPool, and acts on the given jobs alone.
    /// </summary>
    void RemoveJobsFromPools(params long[] productionJobIds);

    void ReorderJobsInPool(long jobPoolId);

    IQueryable<ProductionJob> GetAvailableForPool(bool onlyOutsideOfAnyPool);

    IQueryable<ProductionJob> GetProductionByPool(long poolId);

    JobPoolItem GetJobPoolItemByJob(long jobId);

    /// <summary>
    /// Returns the ids of pooled jobs for the given work centers.
    /// </summary>
    long[] GetJobIdsInPools(long[] workCenterIds);
}
