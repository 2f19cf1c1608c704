/*
 * Builds reason reports for the jobs on chosen equipment or departments over a time span: suspend
 * reasons timed from run periods, overtime reasons with stored durations, and underproduction
 * reasons with zero duration. Each ByEquipments method loads its reason reference book and all
 * users, groups reasons by job id, then calls GetJobInfos, GetJobTechnologyInfos and
 * GetJobProductInfos with those ids. Technologies must be fetched before products, because the
 * product lookup reads the technology dictionary. BuildReasonData merges the results into
 * per-reason totals and per-job rows, and each ByDepartments method turns department ids into
 * equipment ids and delegates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DORSANEX.Core.DO;
using DORSANEX.Core.DO.Context;

using Lanlafen.Core;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.DORSANEX.Analitycs;
using Lanlafen.Aldelin.Host.DORSANEX.AnaliticsData;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// Keeps the database context and user store set in the constructor; every public call runs its
  /// own queries and keeps no other state between calls.
  /// </summary>
  public class JobReasonsDataService
  {
    private readonly IDatabaseContext dbContext;
    private readonly IUserStore userStore;

    /// <summary>
    /// Joins each ProductionJob to its product version and product book entry, keyed by job id. The
    /// jobTechnologies[ss.jobId] indexer throws if an id is missing, so the dictionary passed in
    /// must already cover every job id.
    /// </summary>
    private Dictionary<long, ProductData> GetJobProductInfos(long[] jobIds, Dictionary<long, string> jobTechnologies)
    {
      var jobProducts = dbContext.Session.Query.All<ProductionJob>()
                         .Join(dbContext.Session.Query.All<ProductVersion>(), j => j.ProductVersion, v => v,
                               (j, v) => new { jobId = j.Id, productId = v.Product.Id })
                         .Join(dbContext.Session.Query.All<ReferenceBookOfProducts>(), ss => ss.productId, pr => pr.Id,
                               (ss, pr) => new { jobId = ss.jobId, productCode = pr.Code, productName = pr.Name })
                         .Where(j => jobIds.Contains(j.jobId))
                         .ToDictionary(ss => ss.jobId, ss => new ProductData {
                           ProductCode = ss.productCode, ProductName = ss.productName, Technology = jobTechnologies[ss.jobId]});
      // Jobs without a product version or product entry get an entry added for every id not yet in
      // the dictionary, so BuildReasonData can index jobProducts by any job id.
      jobProducts.AppendAbsent(jobIds);
      return jobProducts;
    }

    private Dictionary<long, string> GetJobTechnologyInfos(long[] jobIds)
    {
      // Follows each job to its technology stage and then its technology version, keeping the
      // version name per job id.
      var jobTechnologies = dbContext.Session.Query.All<Job>().Join(dbContext.Session.Query.All<TechnologyStage>(), j => j.TechnologyStage, st => st,
                          (j, st) => new { jobId = j.Id, TechnologyVersion = st.TechnologyVersion })
                         .Join(dbContext.Session.Query.All<TechnologyVersion>(), ss => ss.TechnologyVersion, v => v, (ss, v) => new { jobId = ss.jobId, technology = v.Name })
                         .Where(ss => jobIds.Contains(ss.jobId))
                         .ToDictionary(ss => ss.jobId, ss => ss.technology);
      // Jobs with no technology stage get an entry added for every missing id, so the product
      // lookup above can index jobTechnologies[jobId] for every job.
      jobTechnologies.AppendAbsent(jobIds);
      return jobTechnologies;
    }

    /// <summary>
    /// Only jobs with both ActualStart and PlannedStart set are kept, so the .Value reads on those
    /// two do not throw. Jobs left out here are dropped from JobReasons in BuildReasonData, but
    /// their reasons still count in ReasonInfos. The users[j.CreatedBy] lookup needs the creator to
    /// be in the users dictionary.
    /// </summary>
    private Dictionary<long, JobData> GetJobInfos(long[] jobIds, Dictionary<long, StaffData> users) =>
      dbContext.Session.Query.All<Job>()
               .Where(j => jobIds.Contains(j.Id))
               .Where(j => j.ActualStart != null && j.PlannedStart != null)
               .ToDictionary(j => j.Id, j =>
               {
                 // Jobs that are not ProductionJob have no product type, name or batch, so they
                 // get ProductionType.Undefined and the shorter JobData constructor.
                 if(!(j is ProductionJob job))
                   return new JobData(j.Id, ProductionType.Undefined, j.Equipment.Name, j.Equipment.InventoryNumber, j.Status, users[j.CreatedBy], j.CreatedOn,
                     j.PlannedStart.Value, j.PlannedEnd.Value, j.ActualStart.Value, j.ActualEnd);
                 return new JobData(j.Id, job.ProductionType, j.Equipment.Name, j.Equipment.InventoryNumber, job.Name, job.BatchNumber, j.Status, users[j.CreatedBy], j.CreatedOn,
                   j.PlannedStart.Value, j.PlannedEnd.Value, j.ActualStart.Value, j.ActualEnd);
               });

    /// <summary>
    /// ReasonInfos flattens every job's reasons, groups them by id, name and colour, then sums and
    /// counts each group. Example: job A has reason 5 for 1 h and job B has reason 5 for 30 min,
    /// giving one entry with Duration 1.5 h and Count 2. Entries are sorted longest first.
    /// JobReasons keeps only the jobs found in jobInfos.
    /// </summary>
    private static ReasonData BuildReasonData(Dictionary<long, ReasonDuration[]> jobReasons, Dictionary<long, JobData> jobInfos, Dictionary<long, ProductData> jobProducts) =>
      new ReasonData {
        ReasonInfos = jobReasons.SelectMany(ss => ss.Value)
                                .GroupBy(r => new {r.ReasonId, r.ReasonName, r.Color})
                                .Select(gr => new ReasonDuration {ReasonId = gr.Key.ReasonId, ReasonName = gr.Key.ReasonName, Color = gr.Key.Color,
                                  Duration = gr.Sum(r => r.Duration), Count = gr.Count()})
                                .OrderByDescending(r => r.Duration)
                                .ToArray(),
        JobReasons = jobReasons.Where(ss => jobInfos.ContainsKey(ss.Key))
                               .Select(ss => new JobReasonsData { JobInfo = jobInfos[ss.Key], ProductInfo = jobProducts[ss.Key], Reasons = ss.Value.ToArray()})
                               .ToArray()
      };

    public ReasonData GetJobSuspendReasonsByEquipments(long[] equipmentIds, DateTimeOffset startDate, DateTimeOffset endDate)
    {
      // The whole suspend-reason book is loaded so that names and colours can be looked up by id
      // after grouping.
      var allReasons = dbContext.Session.Query.All<OperationRunSuspendReason>().ToDictionary(r => r.Id, r => r);
      var users = userStore.GetUsersQuery<User>(true).ToDictionary(u => u.Id, u => new StaffData(u));
      var jobs = dbContext.Session.Query.All<Job>()
                          .Where(j => equipmentIds.Contains(j.Equipment.Id));
      // Keeps periods that overlap the span: they start before endDate and are either still open
      // or end at or after startDate. Example: with a span of 08:00 to 16:00, a period from 07:00
      // to 08:30 is kept, while one from 16:00 to 17:00 is dropped because its Start is not before
      // endDate.
      var jobPeriods = dbContext.Session.Query.All<JobRunPeriod>()
                                .Where(rp => rp.OperationRunSuspendReason != null)
                                .Where(rp => rp.Start < endDate && (rp.End == null || rp.End != null && rp.End.Value >= startDate))
                                .Join(jobs, rp => rp.Job, j => j, (rp, _) => rp);
      // A period still open at query time counts up to endDate, so its duration runs from Start to
      // endDate. Example: Start 10:00, no End, endDate 12:00 gives 2 h. A period that began before
      // startDate is not clipped, so its whole span before startDate is included too.
      var jobReasons = jobPeriods.Select(rp => new {jobId = rp.Job.Id, reasonId = rp.OperationRunSuspendReason.Id, duration = (rp.End ?? endDate) - rp.Start})
                                 .AsEnumerable()
                                 .GroupBy(ss => ss.jobId)
                                 .ToDictionary(gr => gr.Key, gr => gr.Select(ss => new ReasonDuration{ReasonId = ss.reasonId, ReasonName = allReasons[ss.reasonId].Name,
                                   Color = allReasons[ss.reasonId].Color, Duration = ss.duration}).ToArray());
      // Job ids come only from jobs with at least one matching suspended period, so jobs without
      // reasons never reach the later lookups.
      var jobIds = jobReasons.Keys.ToArray();
      var jobInfos = GetJobInfos(jobIds, users);
      var technologies = GetJobTechnologyInfos(jobIds);
      // Must follow GetJobTechnologyInfos, because the product lookup indexes the technology
      // dictionary for each job.
      var jobProducts = GetJobProductInfos(jobIds, technologies);
      return BuildReasonData(jobReasons, jobInfos, jobProducts);
    }

    public ReasonData GetJobSuspendReasonsByDepartments(long[] departmentIds, DateTimeOffset startDate, DateTimeOffset endDate)
    {
      // An empty departmentIds gives no equipment, so the report comes back with empty arrays and
      // no exception.
      var equipmentIds = dbContext.Session.Query.All<Equipment>()
                                  .Where(eq => departmentIds.Contains(eq.Department.Id))
                                  .Select(eq => eq.Id).ToArray();
      return GetJobSuspendReasonsByEquipments(equipmentIds, startDate, endDate);
    }

    /// <summary>
    /// Same pipeline as the suspend report, but the reasons come from the overtime reason book and
    /// from stored per-job durations.
    /// </summary>
    public ReasonData GetJobOvertimeReasonsByEquipments(long[] equipmentIds, DateTimeOffset startDate, DateTimeOffset endDate)
    {
      var allReasons = dbContext.Session.Query.All<ReferenceBookReasonsOfOvertime>().ToDictionary(r => r.Id, r => r);
      var users = userStore.GetUsersQuery<User>(true).ToDictionary(u => u.Id, u => new StaffData(u));
      // Jobs that never started are excluded. The rest must overlap the span by their actual start
      // and end, using the same test as the suspend periods.
      var jobs = dbContext.Session.Query.All<Job>()
                          .Where(j => equipmentIds.Contains(j.Equipment.Id))
                          .Where(j => j.ActualStart != null)
                          .Where(j => j.ActualStart < endDate && (j.ActualEnd == null || j.ActualEnd != null && j.ActualEnd >= startDate));
      // Overtime durations are stored per job and reason and are taken as they are, not clipped to
      // the requested span.
      var jobReasons =  dbContext.Session.Query.All<JobOvertimeReasonDuration>().Join(jobs, r => r.Job, j => j, (r, j) => new {jobId = j.Id,
          reasonId = r.OvertimeReason.Id, duration = r.Duration})
                                 .AsEnumerable()
                                 .GroupBy(r => r.jobId)
                                 .ToDictionary(gr => gr.Key, gr => gr.Select(r => new ReasonDuration{ReasonId = r.reasonId, ReasonName = allReasons[r.reasonId].Name,
                                                                                Color = allReasons[r.reasonId].Color, Duration = r.duration}).ToArray());
      var jobIds = jobReasons.Keys.ToArray();
      // These lookups run in the same order as in the suspend report, for the same reason.
      var jobInfos = GetJobInfos(jobIds, users);
      var technologies = GetJobTechnologyInfos(jobIds);
      var jobProducts = GetJobProductInfos(jobIds, technologies);
      return BuildReasonData(jobReasons, jobInfos, jobProducts);
    }

    /// <summary>
    /// Resolves departments to equipment ids in the same way as the suspend report, then delegates.
    /// </summary>
    public ReasonData GetJobOvertimeReasonsByDepartments(long[] departmentIds, DateTimeOffset startDate, DateTimeOffset endDate)
    {
      var equipmentIds = dbContext.Session.Query.All<Equipment>()
                                  .Where(eq => departmentIds.Contains(eq.Department.Id))
                                  .Select(eq => eq.Id).ToArray();
      return GetJobOvertimeReasonsByEquipments(equipmentIds, startDate, endDate);
    }

    /// <summary>
    /// A production job holds at most one underproduction reason, so each job maps to a one-element
    /// array with zero duration. In ReasonInfos the Duration totals stay zero and Count gives the
    /// number of jobs per reason. Because every duration is equal, the stable descending sort keeps
    /// the grouping order.
    /// </summary>
    public ReasonData GetJobUnderproductionReasonsByEquipments(long[] equipmentIds, DateTimeOffset startDate, DateTimeOffset endDate)
    {
      var allReasons = dbContext.Session.Query.All<UnderproductionReason>().ToDictionary(r => r.Id, r => r);
      var users = userStore.GetUsersQuery<User>(true).ToDictionary(u => u.Id, u => new StaffData(u));
      var jobReasons = dbContext.Session.Query.All<Job>()
                          .Where(j => equipmentIds.Contains(j.Equipment.Id))
                          .Where(j => j.ActualStart != null)
                          .Where(j => j.ActualStart < endDate && (j.ActualEnd == null || j.ActualEnd != null && j.ActualEnd >= startDate))
                          .OfType<ProductionJob>()
                          .Where(j => j.UnderproductionReason != null)
                          .Select(job => new {jobId = job.Id, reasonId = job.UnderproductionReason.Id})
                          .ToDictionary(ss => ss.jobId, ss =>  new[]
                            {new ReasonDuration{ReasonId = ss.reasonId, ReasonName = allReasons[ss.reasonId].Name, Color = allReasons[ss.reasonId].Color, Duration = TimeSpan.Zero}});
      var jobIds = jobReasons.Keys.ToArray();
      var jobInfos = GetJobInfos(jobIds, users);
      var technologies = GetJobTechnologyInfos(jobIds);
      var jobProducts = GetJobProductInfos(jobIds, technologies);
      return BuildReasonData(jobReasons, jobInfos, jobProducts);
    }

    public ReasonData GetJobUnderproductionReasonsByDepartments(long[] departmentIds, DateTimeOffset startDate, DateTimeOffset endDate)
    {
      // Same department-to-equipment step, here feeding the underproduction report.
      var equipmentIds = dbContext.Session.Query.All<Equipment>()
                                  .Where(eq => departmentIds.Contains(eq.Department.Id))
                                  .Select(eq => eq.Id).ToArray();
      return GetJobUnderproductionReasonsByEquipments(equipmentIds, startDate, endDate);
    }

    /// <summary>
    /// Stores both dependencies as given. Every public method reads them on each call.
    /// </summary>
    public JobReasonsDataService(IDatabaseContext dbContext, IUserStore userStore)
    {
      this.dbContext = dbContext;
      this.userStore = userStore;
    }
  }
}
