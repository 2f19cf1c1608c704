/*
 * Builds, for each requested equipment id, a timeline of production job periods inside a date
 * window, returned as ordered PeriodContext arrays tagged with the key "job". Started or completed
 * jobs contribute their run periods from the run-period service: running periods come first, and
 * suspended periods fill the gaps left by them. Scheduled jobs contribute their planned span
 * wherever no actual period covers it. Both sources go through GetJobInfo and InnerGetJobInfo,
 * which attach the job's product code, name, comment and extra fields before the periods are
 * grouped per equipment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lanlafen.Aldelin.Host.DORSANEX.Analitycs.EquipmentStateByStaffReport;
using Lanlafen.Aldelin.Host.DORSANEX.Services.Segments.Segments;

namespace Lanlafen.Aldelin.Host.DORSANEX.Analitycs
{
    public class AnalitycsJobsInfoService
    {
        /// <summary>
        /// Context key written into every KeyContext created here; GetContextName exposes it and
        /// GetJobPeriodsInfo reads job contexts back with it.
        /// </summary>
        const string orderKey = "job";
        public string GetContextName() => AnalitycsJobsInfoService.orderKey;

        /// <summary>
        /// Gives null when the context is null or holds something other than
        /// EquipmentStateByStaffData, because of the as cast.
        /// </summary>
        public EquipmentStateByStaffData GetContextValue(KeyContext context) => context?.Context as EquipmentStateByStaffData;
        public Dictionary<long, PeriodContext[]> GetJobPeriodsInfo(long[] equipmentIdList, DateTimeOffset startDate, DateTimeOffset endDate)
        {

            // A job overlaps the window when it starts before endDate and either has no end yet or
            // ends after startDate. For example, in a window of 08:00–16:00, a job started at
            // 07:00 that is still running passes.
            var actualJobs = jobService.GetProduction()
                .Where(j => j.Status == Lanlafen.DORSANEX.Host.Contracts.JobStatus.Started ||
                    j.Status == Lanlafen.DORSANEX.Host.Contracts.JobStatus.Completed)
                .Where(j => j.ActualStart < endDate && (j.ActualEnd == null || j.ActualEnd > startDate));

            // Except drops any scheduled job that is also in the actual set, so one job is never
            // counted as both planned and actual.
            var plannedJobs = jobService.GetProduction()
                .Where(j => j.Status == Lanlafen.DORSANEX.Host.Contracts.JobStatus.Scheduled)
                .Where(j => j.PlannedStart < endDate && j.PlannedEnd > startDate)
                .Except(actualJobs);

            var jobRunPeriods = runPeriodService.Get();

            var jobRunInfos = actualJobs
                .LeftJoin(jobRunPeriods,
                    j => j,
                    rp => rp.Job,
                    (j, rp) => new
                    {
                        job = j,
                        runPeriodStart = rp.Start,
                        runPeriodEnd = rp.End,
                        state = rp.Status
                    })
                .ToArray();

            // Running periods take priority: suspended periods are later cut against these.
            var actualJobInfos = jobRunInfos
                .Where(x => x.state == Lanlafen.DORSANEX.Host.Contracts.RunPeriodStatus.Running)
                .OrderBy(x => x.runPeriodStart)
                .Select(x => new PeriodContext(
                        x.runPeriodStart,
                        x.runPeriodEnd,
                        new KeyContext<ProductionJob>(AnalitycsJobsInfoService.orderKey, x.job)))
                .ToArray();

            var unionPeriodContext = Enumerable.Empty<PeriodContext>();
            // Suspended periods are grouped per job and ordered by the job's actual start, then
            // keyed by job id for the loop below.
            foreach (var gr in jobRunInfos
                .Where(x => x.state == Lanlafen.DORSANEX.Host.Contracts.RunPeriodStatus.Suspended)
                .GroupBy(x => x.job)
                .OrderBy(x => x.Key.ActualStart)
                .ToDictionary(
                    gr => gr.Key.Id,
                    gr => gr
                    .OrderBy(x => x.runPeriodStart)
                    .Select(x => new PeriodContext(
                        x.runPeriodStart,
                        x.runPeriodEnd,
                        new KeyContext<ProductionJob>(AnalitycsJobsInfoService.orderKey, x.job)))))
            {
                var periodContexts = gr.Value;
                // This comparison with the Empty instance is true only until the first assignment,
                // so the first job's periods are taken as they are.
                if (unionPeriodContext == Enumerable.Empty<PeriodContext>())
                {
                    unionPeriodContext = periodContexts;
                }
                else
                {
                    // Each later job's suspended periods pass through Substraction against the
                    // accumulated set within the window and are then added, so where periods
                    // overlap, the later job's periods are kept.
                    unionPeriodContext = unionPeriodContext
                        .Substraction(
                        periodContexts,
                        startDate,
                        endDate)
                        .Union(periodContexts)
                        .OrderBy(ss => ss.StartDate);
                }

            }

            unionPeriodContext = unionPeriodContext.Substraction(actualJobInfos);

            // Running and remaining suspended periods are merged into (start, end, job) tuples,
            // with the job read back through the "job" key.
            var actualJobPeriods = actualJobInfos
                .Union(unionPeriodContext.ToArray())
                .Select(x => (x.StartDate, x.EndDate, job: x.GetContext(AnalitycsJobsInfoService.orderKey)?.Context as ProductionJob))
                .OrderBy(x => x.StartDate);

            var jobInfo = GetJobInfo(actualJobPeriods, equipmentIdList, endDate)
                                .GroupBy(ss => ss.EquipmentId)
                                .ToDictionary(gr => gr.Key,
                                gr => gr
                                .OrderBy(ss => ss.Start)
                                .Select(ss => new PeriodContext(
                                        ss.Start,
                                        ss.End,
                                        new KeyContext<EquipmentStateByStaffData>(AnalitycsJobsInfoService.orderKey, ss)))
                                .ToArray());

            var plannedJobPeriods = GetJobInfo(plannedJobs, equipmentIdList, endDate)
                                .GroupBy(ss => ss.EquipmentId)
                                .ToDictionary(gr => gr.Key,
                                gr => gr
                                .OrderBy(ss => ss.Start)
                                .Select(ss => new PeriodContext(
                                        ss.Start,
                                        ss.End,
                                        new KeyContext<EquipmentStateByStaffData>(AnalitycsJobsInfoService.orderKey, ss)))
                                .ToArray());

            // For one equipment, planned periods go through Substraction against the actual ones
            // and the actual ones are added back. An equipment with no jobs gets an empty array.
            Func<long, PeriodContext[]> getUnion = equipmentId =>
            {
                var planned = plannedJobPeriods.ContainsKey(equipmentId) ? plannedJobPeriods[equipmentId] : Array.Empty<PeriodContext>();
                var actual = jobInfo.ContainsKey(equipmentId) ? jobInfo[equipmentId] : Array.Empty<PeriodContext>();
                return planned.Substraction(
                    actual,
                    startDate,
                    endDate)
                    .Union(actual)
                    .OrderBy(ss => ss.StartDate).ToArray();
            };

            // Every id in equipmentIdList gets an entry even with no periods; a duplicate id makes
            // ToDictionary throw.
            return equipmentIdList.ToDictionary(eq => eq, eq => getUnion(eq));

        }

        private IEnumerable<EquipmentStateByStaffData> GetJobInfo(
            IEnumerable<(DateTimeOffset StartDate, DateTimeOffset? EndDate, ProductionJob ProductionJob)> jobPeriods,
            long[] equipmentIdList,
            DateTimeOffset endAnchor)
        {
            // Job ids of the tuples that carry a job; these limit the product lookup to the jobs
            // in use.
            var jobIdList = jobPeriods
                .Where(x => x.ProductionJob is not null)
                .Select(x => x.ProductionJob.Id)
                .ToArray();

            var sourceWithFilter = jobService.GetProduction()
                .Where(j => jobIdList.Contains(j.Id));

            // Keyed by job id so each period below can fetch its job's product data.
            var jobInfo = InnerGetJobInfo(sourceWithFilter, equipmentIdList).ToDictionary(j => j.job.Id, j => j);
            jobInfo.AppendAbsent(jobIdList);

            return jobPeriods
                .Select(ss =>
                {
                    // A period without an end, such as a job still running, ends at endAnchor,
                    // which is endDate in the caller.
                    return new EquipmentStateByStaffData
                    {
                        EquipmentId = ss.ProductionJob.Equipment.Id,
                        Start = ss.StartDate,
                        End = ss.EndDate ?? endAnchor,
                        ProductCode = jobInfo[ss.ProductionJob.Id].productCode,
                        ProductName = jobInfo[ss.ProductionJob.Id].productName,
                        ProductDescription = jobInfo[ss.ProductionJob.Id].productComment,
                        JobId = ss.ProductionJob.Id,
                        JobName = ss.ProductionJob.Name,
                        ExtraFields = ExtractExtraFields(jobInfo[ss.ProductionJob.Id].product)
                    };
                });
        }
        /// <summary>
        /// Builds one entry per scheduled or actual job from the job's own dates rather than from
        /// run periods.
        /// </summary>
        private IEnumerable<EquipmentStateByStaffData> GetJobInfo(IQueryable<ProductionJob> source, long[] equipmentIdList, DateTimeOffset endAnchor)
        {
            return InnerGetJobInfo(source, equipmentIdList)
                .Select(ss =>
                {
                    // Scheduled jobs use their planned dates; other jobs use the actual start, and
                    // the actual end or endAnchor when no actual end is set.
                    return new EquipmentStateByStaffData
                    {
                        EquipmentId = ss.job.Equipment.Id,
                        Start = ss.job.Status == Lanlafen.DORSANEX.Host.Contracts.JobStatus.Scheduled ? ss.job.PlannedStart.Value : ss.job.ActualStart.Value,
                        End = ss.job.Status == Lanlafen.DORSANEX.Host.Contracts.JobStatus.Scheduled ? ss.job.PlannedEnd.Value : ss.job.ActualEnd ?? endAnchor,
                        ProductCode = ss.productCode,
                        ProductName = ss.productName,
                        ProductDescription = ss.productComment,
                        ExtraFields = ExtractExtraFields(ss.product)
                    };
                });
        }
        /// <summary>
        /// Joins each job on the given equipment to its product version and then its product. The
        /// joins and the equipment filter run on the query, and only the last projection runs in
        /// memory.
        /// </summary>
        private IEnumerable<(ProductionJob job, ReferenceBookOfProducts product, string productCode, string productName, string productComment)> InnerGetJobInfo(IQueryable<ProductionJob> source, long[] equipmentIdList)
        {
            return source
                .Where(j => equipmentIdList.Contains(j.Equipment.Id))
                .LeftJoin(Orm.Query.All<ProductVersion>(),
                    j => j.ProductVersion,
                    pv => pv,
                    (j, pv) => new { job = j, pv })
                .LeftJoin(Orm.Query.All<ReferenceBookOfProducts>(),
                    ss => ss.pv.Product,
                    p => p,
                    (ss, p) => new { job = ss.job, product = p, productCode = p.Code, productName = p.Name, productComment = p.Comment })
                .AsEnumerable()
                .Select(x => (x.job, x.product, x.productCode, x.productName, x.productComment));
        }

        /// <summary>
        /// TOwner is inferred from the argument's static type, which selects which extra-field
        /// definitions are read.
        /// </summary>
        private Dictionary<string, string> ExtractExtraFields<TOwner>(TOwner owner)
            where TOwner : Orm.Entity
        {
            // Keys combine the owner name and field name, for example an owner name A and field
            // Color give A_Color. A missing value becomes an empty string, and two definitions
            // giving the same key make ToDictionary throw.
            return extraFieldService.GetByOwnerFromDomain(ExtraFieldOwnerTypeExtensions.GetExtraFireldOwnerType<TOwner>())
                .ToDictionary(f => f.Item1.OwnerType.GetOwnerName() + "_" + f.Item1.Name, f => extraFieldService.GetExtraFieldValue(owner, f.Item1.Name)?.ToString() ?? "");
        }

        private readonly IJobService jobService;
        private readonly IJobRunPeriodService runPeriodService;
        private readonly IExtraFieldsService extraFieldService;
        /// <summary>
        /// All three services are required for GetJobPeriodsInfo; jobService is read by both job
        /// queries and by the tuple overload of GetJobInfo.
        /// </summary>
        public AnalitycsJobsInfoService(IJobService jobService, IJobRunPeriodService runPeriodService, IExtraFieldsService extraFieldsService)
        {
            this.jobService = jobService;
            this.runPeriodService = runPeriodService;
            this.extraFieldService = extraFieldsService;
        }
    }
}
