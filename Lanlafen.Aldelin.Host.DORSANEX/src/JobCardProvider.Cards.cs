using System;
using System.Collections.Generic;
using System.Linq;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// Card lists and the per-job lookups Fill merges into the cards, each one query for all ids.
  /// </summary>
  public partial class JobCardProvider
  {
    /// <summary>
    /// Cards of the jobs on work centres the user may see, in planned order; ids the user may not
    /// see, or that name no job, are left out.
    /// </summary>
    public List<JobCardDto> GetJobCards(long[] jobIds)
    {
      var workCenterIds = equipmentDataService.GetAvailableEquipments<EquipmentThinModel>()
        .Select(x => x.Id)
        .ToArray();

      var productionJobs = dbContext.Session.Query.All<ProductionJob>()
        .Where(x => jobIds.Contains(x.Id))
        .Where(x => x.Equipment == null || workCenterIds.Contains(x.Equipment.Id))
        .ToArray()
        .Select(mapProductionJobCompiled);
      var maintenanceJobs = dbContext.Session.Query.All<MaintenanceJob>()
        .Where(x => jobIds.Contains(x.Id))
        .Where(x => x.Equipment == null || workCenterIds.Contains(x.Equipment.Id))
        .ToArray()
        .Select(mapMaintenanceJobCompiled);

      var jobCards = productionJobs.Concat(maintenanceJobs)
        .OrderBy(x => x.PlannedStart)
        .ThenBy(x => x.Id)
        .ToList();
      Fill(jobCards);
      return jobCards;
    }

    /// <summary>
    /// Cards of the jobs in the filter's statuses on the filter's work centres where the user has the
    /// filter's role, started or planned within the role's load period.
    /// </summary>
    public List<JobCardDto> GetJobCards(string userSid, JobCardFilter filter)
    {
      var now = clock.Now;
      var accessibleWorkCenterIds = workCenterStaffGuard.GetAccessibleWorkCenterIds(userSid, filter.Role, now, false);
      var workCenterIds = filter.WorkCenterIds.Intersect(accessibleWorkCenterIds).ToArray();
      var (start, end) = jobService.GetJobsLoadPeriodHours(filter.Role, now);

      var jobIds = jobService.GetCurrentForEquipment(workCenterIds, start, end)
        .Where(x => Enumerable.Contains(filter.Statuses, x.Status))
        .Select(x => x.Id)
        .ToArray();

      return GetJobCards(jobIds);
    }

    private Dictionary<long, JobTagDto[]> GetTags(long[] jobIds) =>
      dbContext.Session.Query.All<JobTag>()
        .Where(x => jobIds.Contains(x.Owner.Id))
        .Select(x => new { JobId = x.Owner.Id, Tag = new JobTagDto { Id = x.Id, Name = x.Name, Text = x.Text, Icon = x.Icon, Color = x.Color } })
        .ToArray()
        .GroupBy(x => x.JobId)
        .ToDictionary(x => x.Key, x => x.Select(t => t.Tag).ToArray());

    /// <summary>
    /// Which kinds of document the jobs link to.
    /// </summary>
    private Dictionary<long, JobHasDocumentationDto> GetDocumentLinkTypes(long[] jobIds) =>
      dbContext.Session.Query.All<JobDocumentLink>()
        .Where(x => jobIds.Contains(x.Owner.Id))
        .Select(x => new { JobId = x.Owner.Id, x.DocumentType })
        .ToArray()
        .GroupBy(x => x.JobId)
        .ToDictionary(x => x.Key, x => new JobHasDocumentationDto {
          DesignDocumentation = x.Any(d => d.DocumentType == DocumentLinkType.DesignDocumentation),
          TechnicalDocumentation = x.Any(d => d.DocumentType == DocumentLinkType.TechnicalDocumentation),
          ControlProgram = x.Any(d => d.DocumentType == DocumentLinkType.ControlProgram),
          AdjustmentMap = x.Any(d => d.DocumentType == DocumentLinkType.AdjustmentMap)
        });

    /// <summary>
    /// The open run period of each job (the latest, should there be more).
    /// </summary>
    private Dictionary<long, CurrentJobRunPeriodDto> GetCurrentRunPeriods(long[] jobIds) =>
      dbContext.Session.Query.All<JobRunPeriod>()
        .Where(x => jobIds.Contains(x.Job.Id))
        .Where(x => x.End == null)
        .ToArray()
        .GroupBy(x => x.Job.Id)
        .ToDictionary(x => x.Key, x => x.OrderByDescending(p => p.Start).Select(p => new CurrentJobRunPeriodDto {
          Id = p.Id,
          Start = p.Start,
          Status = p.Status,
          StartOperator = p.StartOperator == null ? null : new PersonnelInfoDto {
            Id = p.StartOperator.Id,
            SID = p.StartOperator.SID,
            DisplayName = p.StartOperator.DisplayName,
            PersonnelNumber = p.StartOperator.PersonnelNumber
          },
          SuspendReason = p.OperationRunSuspendReason == null ? null : new JobOperationRunSuspendReasonDto {
            Id = p.OperationRunSuspendReason.Id,
            Name = p.OperationRunSuspendReason.Name,
            Color = p.OperationRunSuspendReason.Color
          },
          SuspendComment = p.OperationRunSuspendComment
        }).First());

    /// <summary>
    /// Milliseconds each job has spent running and suspended so far (an open period up to now).
    /// </summary>
    private Dictionary<long, JobRunPeriodsDurationInfo> GetRunPeriodsDurations(long[] jobIds)
    {
      var now = clock.Now;
      return dbContext.Session.Query.All<JobRunPeriod>()
        .Where(x => jobIds.Contains(x.Job.Id))
        .ToArray()
        .GroupBy(x => x.Job.Id)
        .ToDictionary(x => x.Key, x => new JobRunPeriodsDurationInfo {
          Running = x.Where(p => p.Status == RunPeriodStatus.Running).Sum(p => p.GetDuration(now.Max(p.Start))).TotalMilliseconds,
          Suspended = x.Where(p => p.Status == RunPeriodStatus.Suspended).Sum(p => p.GetDuration(now.Max(p.Start))).TotalMilliseconds
        });
    }

    /// <summary>
    /// The pool each job is in, its place there and the pool's work centres (a group stands for
    /// all its work centres).
    /// </summary>
    private Dictionary<long, JobCardPoolInfoDto> GetPoolInfo(long[] jobIds) =>
      dbContext.Session.Query.All<JobPoolItem>()
        .Where(x => jobIds.Contains(x.Job.Id))
        .ToArray()
        .ToDictionary(x => x.Job.Id, x => new JobCardPoolInfoDto {
          Id = x.JobPool.Id,
          Name = x.JobPool.Name,
          Order = x.Order,
          WorkCenterIds = x.JobPool.Structure
            .ToArray()
            .SelectMany(s => s.Equipment is not null ? [s.Equipment.Id] : s.Group.WorkCentres.Select(c => c.Id).ToArray())
            .ToArray()
        });
  }
}
