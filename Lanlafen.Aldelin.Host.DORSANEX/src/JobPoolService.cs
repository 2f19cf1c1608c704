/*
 * Manages job pools: their composition of equipment and work-center groups, and the ordered items
 * that place production jobs in a pool with a date window. Every query and removal goes through
 * the shared session of the database context, and the date provider supplies the current time for
 * default windows. Adding is guarded by a status check, and the item lookups by job use
 * SingleOrDefault, so they expect a job to sit in at most one pool. No method here calls
 * SaveChanges except AddJobToPool when it moves a job between pools.
 */
using AutoMapper.QueryableExtensions;
using AutoMapper;
using DORSANEX.Core.DO.Context;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;
using DORSANEX.Core.Services;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public partial class JobPoolService : IJobPoolService
    {
        /// <summary>
        /// Source of "now" for the default date window in GetDateBoundaries.
        /// </summary>
        private readonly IDateTimeOffsetProvider dateTimeOffsetProvider;
        private readonly IDatabaseContext dbContext;

        #region private members

        /// <summary>
        /// A missing bound falls back to a one-month window: the start becomes StartOfMonth of now
        /// and the end one month after that, so with both missing the item covers the current
        /// month.
        /// </summary>
        private (DateTimeOffset Start, DateTimeOffset End) GetDateBoundaries(DateTimeOffset? startNotEarlierThan, DateTimeOffset? endNotLaterThan)
        {
            var today = dateTimeOffsetProvider.Now;

            var startDate = startNotEarlierThan ?? today.StartOfMonth();
            var endDate = endNotLaterThan ?? today.StartOfMonth().AddMonths(1);

            return (startDate, endDate);
        }

        /// <summary>
        /// Only a job in status New with no secondary status may enter a pool; GetAvailableForPool
        /// also lists Scheduled jobs, which this check still refuses.
        /// </summary>
        private bool CheckCanAddJobToPool(ProductionJob job)
        {
            if (job.Status != JobStatus.New)
            {
                return false;
            }

            if (job.SecondaryStatus != SecondaryJobStatus.None)
            {
                return false;
            }

            return true;
        }

        private bool CheckAndAddToPool(ProductionJob job, JobPool pool, int? order, DateTimeOffset? startNotEarlierThan, DateTimeOffset? endNotLaterThan)
        {
            if (!CheckCanAddJobToPool(job))
            {
                return false;
            }

            // With no order given, the item goes last: existing orders 1, 2 and 5 give 6, and an
            // empty pool gives 0 + 1 = 1 through DefaultIfEmpty.
            order ??= pool.Items.AsEnumerable().Select(x => x.Order).DefaultIfEmpty().Max() + 1;

            var (startDate, endDate) = GetDateBoundaries(startNotEarlierThan, endNotLaterThan);

            // The item is not kept in a variable; this call is the only step that ties the job to
            // the pool.
            new JobPoolItem(job, pool, order.Value, startDate, endDate);

            return true;
        }

        /// <summary>
        /// Adds the pool composition: one structure row per equipment and per group of work centers.
        /// </summary>
        private void AddStructure(JobPool jobPool, CreateOrEditJobPoolRequest request)
        {
            // A missing id list counts as empty, so a request may carry only equipment or only
            // groups.
            foreach (var equipmentId in request.EquipmentIds ?? [])
            {
                new JobPoolStructure(jobPool, dbContext.Session.Query.Single<Equipment>(equipmentId));
            }

            foreach (var groupId in request.EquipmentGroupIds ?? [])
            {
                new JobPoolStructure(jobPool, dbContext.Session.Query.Single<ReferenceBookOfGroupOfWorkingCenters>(groupId));
            }
        }

        /// <summary>
        /// Items of the pools whose composition holds one of the work centers, directly or through a
        /// group of work centers.
        /// </summary>
        private IQueryable<JobPoolItem> GetJobPoolItemsByWorkCentersQuery(long[] workCenterIds)
        {
            // Pool ids are pulled into an array first and Distinct drops pools matched by several
            // parts; the item query then filters on that array.
            var poolIds = dbContext.Session.Query.All<JobPoolStructure>()
                .Where(c => (c.Equipment != null && workCenterIds.Contains(c.Equipment.Id))
                    || (c.Group != null && c.Group.WorkCentres.Any(w => workCenterIds.Contains(w.Id))))
                .Select(c => c.JobPool.Id)
                .Distinct()
                .ToArray();

            return dbContext.Session.Query.All<JobPoolItem>()
                .Where(c => poolIds.Contains(c.JobPool.Id));
        }

        #endregion


        /// <summary>
        /// Sorted by CreatedBy, not by creation time.
        /// </summary>
        public IdNameModel[] GetJobPools() => dbContext.Session.Query.All<JobPool>()
            .OrderBy(c=>c.CreatedBy)
            .Select(c => new IdNameModel { Id = c.Id, Name = c.Name })
            .ToArray();

        /// <summary>
        /// Pools with items get their highest order; pools without items are added through the
        /// Union with MaxOrder 0, so every pool appears exactly once.
        /// </summary>
        public JobPoolShortWithMaxOrderModel[] GetJobPoolsWithMaxOrder() => dbContext.Session.Query.All<JobPoolItem>()
            .GroupBy(c => c.JobPool)
            .Select(c => new { pool = c.Key, maxOrder = c.Max(d => d.Order) })
            .Union(dbContext.Session.Query.All<JobPool>()
                .Where(c => !c.Items.Any())
                .Select(c => new { pool = c, maxOrder = 0 }))
            .OrderBy(c => c.pool.CreatedBy)
            .Select(c => new JobPoolShortWithMaxOrderModel
            {
                Id = c.pool.Id,
                Name = c.pool.Name,
                MaxOrder = c.maxOrder
            })
            .ToArray();

        public JobPoolModel Get(long id)
        {
            var jobPool = dbContext.Session.Query.Single<JobPool>(id);

            // An empty pool reports MaxOrder 0.
            var maxOrder = jobPool.Items.AsEnumerable().Select(x => x.Order).DefaultIfEmpty().Max();

            var jobPoolModel = new JobPoolModel { Id = jobPool.Id, Name = jobPool.Name, MaxOrder = maxOrder };
            var compositions = new List<WorkCenterGroupItemModel>();

            foreach (var structurePart in jobPool.Structure)
            {
                // A structure part is either equipment or a group; only equipment carries a
                // department path, groups get an empty one.
                var structurePartModel = new WorkCenterGroupItemModel
                {
                    Id = structurePart.Equipment != null ? structurePart.Equipment.Id : structurePart.Group.Id,
                    Name = structurePart.Equipment != null ? structurePart.Equipment.Name : structurePart.Group.Name,
                    Type = structurePart.Equipment != null ? WorkCenterGroupItemType.WorkCenter : WorkCenterGroupItemType.WorkCenterGroup,
                    Path = structurePart.Equipment != null ? structurePart.Equipment.Department.Path : string.Empty,
                };

                compositions.Add(structurePartModel);
            }

            // OrderBy is stable, so parts of the same type keep their stored order while the types
            // are grouped together.
            jobPoolModel.Composition = compositions.OrderBy(c => c.Type).ToArray();

            return jobPoolModel;
        }

        /// <summary>
        /// The pool and its structure rows are created but not saved here.
        /// </summary>
        public JobPool Create(CreateOrEditJobPoolRequest request)
        {
            var jobPool = new JobPool(request.Name);
            AddStructure(jobPool, request);

            return jobPool;
        }

        /// <summary>
        /// Renames the pool and replaces its composition with the requested one; its items stay.
        /// </summary>
        public JobPool Update(long jobPoolId, CreateOrEditJobPoolRequest request)
        {
            var jobPool = dbContext.Session.Query.Single<JobPool>(jobPoolId);
            jobPool.Name = request.Name;

            // The structure is copied to an array first so removing parts does not change the
            // collection being enumerated.
            foreach (var structurePart in jobPool.Structure.ToArray())
            {
                structurePart.Remove();
            }
            AddStructure(jobPool, request);

            return jobPool;
        }

        public void Remove(long jobPoolId)
        {
            var jobPool = dbContext.Session.Query.Single<JobPool>(jobPoolId);

            jobPool.Remove();
        }

        /// <summary>
        /// Three cases: the job is already in this pool, in another pool, or in none.
        /// </summary>
        public void AddJobToPool(long jobPoolId, long jobId, int? order, DateTimeOffset? startNotEarlierThan, DateTimeOffset? endNotLaterThan)
        {
            // SingleOrDefault throws if the job has more than one pool item.
            var currentPoolItem = dbContext.Session.Query.All<JobPoolItem>()
                .Where(c => c.Job.Id == jobId)
                .SingleOrDefault();

            if (currentPoolItem != null)
            {
                if (currentPoolItem.JobPool.Id == jobPoolId)
                {
                    // The order changes only when one is given; the dates are always rewritten, so
                    // null arguments reset them to the current-month window.
                    if (order.HasValue && currentPoolItem.Order != order.Value)
                    {
                        currentPoolItem.Order = order.Value;
                    }

                    var (startDate, endDate) = GetDateBoundaries(startNotEarlierThan, endNotLaterThan);
                    currentPoolItem.StartNotEarlierThan = startDate;
                    currentPoolItem.EndNotLaterThan = endDate;

                    return;
                }

                // Leaving the old pool is saved before the new item is made, so if the status
                // check below fails and throws, the job stays out of every pool.
                currentPoolItem.Remove();
                dbContext.Session.SaveChanges();
            }

            var job = dbContext.Session.Query.Single<ProductionJob>(jobId);
            var jobPool = dbContext.Session.Query.Single<JobPool>(jobPoolId);

            // A job already in this pool returned above without this status check.
            if (!CheckAndAddToPool(job, jobPool, order, startNotEarlierThan, endNotLaterThan))
            {
                throw new InvalidOperationException("Adding job to job pool failed");
            }
        }

        /// <summary>
        /// Appends the jobs to the end of the pool in the given order. Jobs already in a pool, and
        /// jobs that may not enter one (see CheckCanAddJobToPool), are counted as failed.
        /// </summary>
        public AddJobsToPoolResponse AddJobsToPool(long jobPoolId, params long[] productionJobIds)
        {
            var jobPool = dbContext.Session.Query.Single<JobPool>(jobPoolId);
            var jobIdsInPools = dbContext.Session.Query.All<JobPoolItem>()
                .Where(c => productionJobIds.Contains(c.Job.Id))
                .Select(c => c.Job.Id)
                .ToArray();

            var success = 0;
            // Except drops jobs already in any pool and duplicate ids, and both count as failed:
            // ids 1, 2, 2, 3 with 3 pooled, 1 accepted and 2 refused give 1 success and 4 - 1 = 3
            // failed.
            foreach (var jobId in productionJobIds.Except(jobIdsInPools))
            {
                var job = dbContext.Session.Query.Single<ProductionJob>(jobId);
                if (CheckAndAddToPool(job, jobPool, null, null, null))
                {
                    success++;
                }
            }

            // The failed count is the input length minus successes, so it includes skipped,
            // duplicate and refused ids.
            return new AddJobsToPoolResponse(success, productionJobIds.Length - success);
        }

        public void RemoveJobsFromPool(long jobPoolId, params long[] productionJobIds)
        {
            // Only items of this pool are matched; items of the same jobs in other pools stay.
            var item = dbContext.Session.Query.Single<JobPool>(jobPoolId).Items
                .Where(c => productionJobIds.Contains(c.Job.Id));

            dbContext.Session.Remove(item);
        }

        public void RemoveJobsFromPools(params long[] productionJobIds)
        {
            // Matches the items of these jobs in any pool.
            var item = dbContext.Session.Query.All<JobPoolItem>()
                .Where(c => productionJobIds.Contains(c.Job.Id));

            dbContext.Session.Remove(item);
        }

        /// <summary>
        /// Renumbers the items from 1 with no gaps, keeping their relative order and breaking ties
        /// by job creation: orders 2, 2 and 7 become 1, 2 and 3.
        /// </summary>
        public void ReorderJobsInPool(long jobPoolId)
        {
            var pool = dbContext.Session.Query.Single<JobPool>(jobPoolId);
            var currentCounter = 0;

            foreach (var job in pool.Items
                .OrderBy(c => c.Order)
                .ThenBy(c => c.Job.CreatedOn))
            {
                job.Order = ++currentCounter;
            }
        }

        /// <summary>
        /// Lists jobs in status Scheduled or New with no secondary status; the flag adds a left
        /// join on pool items that keeps only jobs with no item.
        /// </summary>
        public IQueryable<ProductionJob> GetAvailableForPool(bool onlyOutsideOfAnyPool)
        {
            var jobs = dbContext.Session.Query.All<ProductionJob>()
                .Where(job => (job.Status == JobStatus.Scheduled || job.Status == JobStatus.New) && job.SecondaryStatus == SecondaryJobStatus.None);

            if (onlyOutsideOfAnyPool)
            {
                jobs = jobs
                    .LeftJoin(dbContext.Session.Query.All<JobPoolItem>(), left => left, right => right.Job, (left, right) => new { job = left, hasRight = right != null })
                    .Where(c => !c.hasRight)
                    .Select(c => c.job);
            }

            return jobs;
        }

        public IQueryable<ProductionJob> GetProductionByPool(long poolId)
        {
            var items = dbContext.Session.Query.Single<JobPool>(poolId).Items;
            return items.Select(c => c.Job);
        }

        /// <summary>
        /// Returns null when the job is in no pool.
        /// </summary>
        public JobPoolItem GetJobPoolItemByJob(long jobId)
        {
            return dbContext.Session.Query.All<JobPoolItem>()
                .Where(c => c.Job.Id == jobId)
                .SingleOrDefault();
        }

        /// <summary>
        /// Returns every job in any pool whose composition touches one of these work centers, not
        /// only jobs planned on those centers.
        /// </summary>
        public long[] GetJobIdsInPools(long[] workCenterIds)
        {
            return GetJobPoolItemsByWorkCentersQuery(workCenterIds)
                .Select(x => x.Job.Id)
                .ToArray();
        }

        public JobPoolService(IDateTimeOffsetProvider dateTimeOffsetProvider, IDatabaseContext dbContext)
        {
            this.dateTimeOffsetProvider = dateTimeOffsetProvider;
            this.dbContext = dbContext;
        }
    }
}
