/*
 * Builds the message objects for XML export of a job's events: job detail, start, end, production
 * confirmation, overtime, suspend periods, postpone and removal. Each public builder asks the
 * export data provider to convert the job, user, equipment and operation references. It then fills
 * in start, end, duration and equipment-statistics blocks from private helpers that come in
 * overloads for a whole job, a cycle run and a single operation run. The job detail goes deepest:
 * from the job to its prepare and final operations and its cycles, from each cycle to its
 * operation runs, and from each run to its run periods. Runs that are still open are measured up
 * to a passed timestamp or to the time provider's current time. The only state is the set of
 * services fixed in the constructor; reason, equipment and shift lookups go straight through the
 * static Query.
 */
using AutoMapper;
using DORSANEX.Core.ImportExport;
using DORSANEX.Core.Services;
using System;
using System.Linq;
using System.Linq.Expressions;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.DORSANEX.Host.Contracts.Data;
using Lanlafen.DORSANEX.Host.Contracts.Data.ControlProgram;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.DORSANEX.ImportExport;
using Lanlafen.Aldelin.Host.Security;
using DateTimeOffset = System.DateTimeOffset;
using TimeSpan = System.TimeSpan;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// Builds the export messages on demand from the services passed to the constructor; no builder
  /// method changes anything it reads.
  /// </summary>
  public class XmlExportJobDataProvider : IXmlExportJobDataProvider
  {
    private readonly IXmlExportDataProvider exportDataProvider;
    private readonly IEquipmentStatisticsDataSource equipmentStatisticsDataSource;
    private readonly IProductionInfoDataService productionInfoDataService;
    private readonly IJobOperationRunService operationRunService;
    private readonly IJobCycleRunService cycleRunService;
    private readonly IJobRunPeriodService runPeriodService;
    private readonly IDateTimeOffsetProvider timeProvider;
    private readonly IUserStore userStore;

    public XmlExportJobDataProvider(IXmlExportDataProvider exportDataProvider,
      IEquipmentStatisticsDataSource equipmentStatisticsDataSource,
      IProductionInfoDataService productionInfoDataService,
      IJobOperationRunService operationRunService,
      IJobCycleRunService cycleRunService,
      IJobRunPeriodService runPeriodService,
      IDateTimeOffsetProvider timeProvider,
      IUserStore userStore)
    {
      // Only the first three dependencies are checked for null here; the other five are stored as
      // given.
      this.exportDataProvider = exportDataProvider ?? throw new ArgumentNullException(nameof(exportDataProvider));
      this.equipmentStatisticsDataSource = equipmentStatisticsDataSource ?? throw new ArgumentNullException(nameof(equipmentStatisticsDataSource));
      this.productionInfoDataService = productionInfoDataService ?? throw new ArgumentNullException(nameof(productionInfoDataService));
      this.operationRunService = operationRunService;
      this.cycleRunService = cycleRunService;
      this.runPeriodService = runPeriodService;
      this.timeProvider = timeProvider;
      this.userStore = userStore;
    }

    public XmlExportJobDetail GetJobDetail(Job job, DateTimeOffset timestamp)
    {
      // Cycles are loaded before the other parts are built, but they are only mapped at the end,
      // ordered by their start time.
      var cycles = cycleRunService.GetByJob(job);

      var jobDetail = new XmlExportJobDetail();
      jobDetail.Order = exportDataProvider.Get(job);
      jobDetail.StartInfo = GetStartInfo(job);
      jobDetail.EndInfo = GetEndInfo(job);
      jobDetail.DurationInfo = GetDurationInfo(job);
      jobDetail.Prepare = GetPrepare(job);
      jobDetail.Final = GetFinal(job);
      jobDetail.EquipmentStatistics = GetEquipmentStatistics(job, timestamp);
      // Each cycle is sorted by StartTime first, so the exported cycles appear in the order they
      // ran, each built by GetCycle.
      jobDetail.Cycles = cycles.OrderBy(x => x.StartTime).AsEnumerable().Select(GetCycle)?.ToArray() ?? Array.Empty<XmlExportJobCycle>();
      jobDetail.OperatorShifts = GetOperatorShifts(job);

      return jobDetail;
    }

    public XmlExportJobStart GetJobStart(Job job)
    {
      var jobStart = new XmlExportJobStart()
      {
        Job = exportDataProvider.Get(job),
        StartInfo = GetStartInfo(job)
      };

      return jobStart;
    }

    public XmlExportJobEnd GetJobEnd(Job job, DateTimeOffset timestamp)
    {
      var jobEnd = new XmlExportJobEnd()
      {
        Job = exportDataProvider.Get(job),
        StartInfo = GetStartInfo(job),
        EndInfo = GetEndInfo(job),
        DurationInfo = GetDurationInfo(job),
        QuantityInfo = GetQuantityInfo(job),
        EquipmentStatistics = GetEquipmentStatistics(job, timestamp)
      };

      return jobEnd;
    }

    /// <summary>
    /// The quantity and consumption come from the caller, not from the job; componentConsumption
    /// must not be null, and an empty array gives no consumed components.
    /// </summary>
    public XmlExportJobProductionConfirm GetJobProductionConfirm(Job job, Quantity quantity, ComponentConsumptionDto[] componentConsumption, string comment, DorsanexUser user, DateTimeOffset timestamp)
    {
      var convertedQuantity = new QuantityXml()
      {
        Accepted = quantity.Accepted,
        Undefined = quantity.Undefined,
        Rejected = quantity.Rejected,
      };

      var jobProductionConfirm = new XmlExportJobProductionConfirm()
      {
        Job = exportDataProvider.Get(job),
        Operator = exportDataProvider.Get(user),
        TimeStamp = timestamp,
        ConfirmedQuantity = convertedQuantity,
        ConsumedComponents = componentConsumption.Select(cc => new XmlExportConsumedComponent()
        {
          Component = new ProductIdentXml()
          {
            ProductCode = cc.Component.ProductCode
          },
          Batch = cc.Batch,
          Quantity = cc.Quantity
        }).ToArray(),
        Comment = comment
      };

      return jobProductionConfirm;
    }

    public XmlExportJobOvertime GetJobOvertime(Job job)
    {
      // Builds no message, and returns null, when the job has no overtime reason durations
      // recorded.
      if (job.OvertimeReasonDurations == null || job.OvertimeReasonDurations.Count == 0L)
      {
        return null;
      }
      // PlannedStart, PlannedEnd, ActualStart and ActualEnd must all have values by now, because
      // Value on an empty nullable throws InvalidOperationException.
      var plannedDuration = job.PlannedEnd.Value - job.PlannedStart.Value;
      var actualDuration = job.ActualEnd.Value - job.ActualStart.Value;

      var jobOvertime = new XmlExportJobOvertime()
      {
        Job = exportDataProvider.Get(job),
        OvertimeInfo = new XmlExportJobOvertimeInfo()
        {
          ActualDuration = actualDuration,
          ScheduledDuration = plannedDuration,
          OvertimeDuration = actualDuration > plannedDuration ? actualDuration - plannedDuration : TimeSpan.Zero,
          StartOperator = exportDataProvider.Get(job.StartOperator),
          EndOperator = exportDataProvider.Get(job.EndOperator),
          Comment = job.OvertimeComment,
          ReasonDurations = job.OvertimeReasonDurations.Select(rd => new XmlOvertimeReasonDuration()
          {
            ReasonId = rd.OvertimeReason.Id,
            ReasonCode = rd.OvertimeReason.Code,
            ReasonName = rd.OvertimeReason.Name,
            Duration = rd.Duration
          }).ToArray(),
          OperationsOvertime = []
        }
      };

      // Keeps only finished runs that took longer than their operation's set duration; for
      // example, a run from 10:00 to 10:50 on a 40-minute operation is included. ToList runs the
      // filter before the mapping below.
      var operationRuns = operationRunService.GetByJob(job).Where(r => r.EndTime != null &&
        (r.EndTime.Value - r.StartTime) > r.TechnologyOperation.Duration).ToList();
      jobOvertime.OvertimeInfo.OperationsOvertime = operationRuns.AsEnumerable().Select(r => new XmlExportTechnologyOperationOvertimeInfo()
      {
        StartOperator = exportDataProvider.Get(r.StartOperator),
        EndOperator = exportDataProvider.Get(r.EndOperator),
        Start = r.StartTime,
        End = r.EndTime.Value,
        TechnologyOperation = exportDataProvider.Get(r.TechnologyOperation),
        ReasonId = r.OvertimeReason?.Id ?? 0,
        ReasonCode = r.OvertimeReason?.Code ?? "",
        ReasonName = r.OvertimeReason?.Name ?? ""
      }).ToArray();

      return jobOvertime;
    }

    public XmlExportJobSuspends GetJobSuspendPeriods(Job job)
    {
      var jobSuspends = new XmlExportJobSuspends()
      {
        Job = exportDataProvider.Get(job),
        Suspends = runPeriodService.GetByJob(job)
          .Where(x => x.Status == RunPeriodStatus.Suspended && x.End.HasValue)
          .Select(p => new XmlExportSuspendInfo()
          {
            Start = p.Start,
            End = (DateTimeOffset)p.End,
            Operator = exportDataProvider.Get(p.StartOperator),
            ReasonId = p.OperationRunSuspendReason == null ? 0 : p.OperationRunSuspendReason.Id,
            ReasonCode = p.OperationRunSuspendReason == null ? string.Empty : p.OperationRunSuspendReason.Code,
            ReasonName = p.OperationRunSuspendReason == null ? string.Empty : p.OperationRunSuspendReason.Name,
            Comment = p.OperationRunSuspendComment ?? string.Empty
          }).ToArray()
      };

      return jobSuspends;
    }

    public XmlExportJobPostpone GetJobPostpone(Job job, DorsanexUser user, DateTimeOffset timestamp, long postponeReasonId)
    {
      // If no suspend reason has this id, the reason fields fall back to 0 and empty strings. The
      // comment is read from the job, not passed in.
      var reason = Query.SingleOrDefault<OperationRunSuspendReason>(postponeReasonId);
      var jobPostpone = new XmlExportJobPostpone()
      {
        Job = exportDataProvider.Get(job),
        Operator = exportDataProvider.Get(user),
        TimeStamp = timestamp,
        ReasonId = reason?.Id ?? 0L,
        ReasonCode = reason?.Code ?? string.Empty,
        ReasonName = reason?.Name ?? string.Empty,
        Comment = job.PostponeComment ?? string.Empty
      };

      return jobPostpone;
    }

    /// <summary>
    /// Works from a job DTO instead of a Job entity, so the export job is built field by field here
    /// rather than through the export data provider.
    /// </summary>
    public XmlExportJobRemove GetJobRemove(JobActionBaseDto.JobDto job, DorsanexUser user, DateTimeOffset timestamp)
    {
      // Equipment is looked up only when the DTO names an id; otherwise null is passed on for
      // conversion.
      var equipment = job.EquipmentId.HasValue ? Query.SingleOrDefault<Equipment>(job.EquipmentId) : null;
      // The creator stays null when the user store does not find a user for CreatedBy.
      var createdby = userStore.TryGetUser(job.CreatedBy, out Security.User user1, false) ? user1 : null;
      var jobRemove = new XmlExportJobRemove()
      {
        Job = new XmlExportJob
        {
          Id = job.Id,
          ExternalJobIdentifier = job.ExternalIdentifier,
          Equipment = exportDataProvider.Get(equipment),
          JobStatus = job.Status,
          SecondaryStatus = job.SecondaryStatus,
          Comment = job.Comment,
          CreatedBy = exportDataProvider.Get(createdby),
          CreatedOn = job.CreatedOn
        },
        Operator = exportDataProvider.Get(user),
        TimeStamp = timestamp,
      };

      return jobRemove;
    }

    public XmlExportJobPrepare GetPrepare(Job job)
    {
      // Selects the job's operation runs of Prepare type, ordered by start time. GetFinal below
      // does the same for Final type.
      var runs = operationRunService.GetByJob(job).Where(x => x.TechnologyOperation.Type == TechnologyOperationType.Prepare)
        .OrderBy(x => x.StartTime).AsEnumerable() ?? Array.Empty<JobOperationRun>();

      return new XmlExportJobPrepare
      {
        Operations = runs.Select(GetOperation).ToArray()
      };
    }

    public XmlExportJobFinal GetFinal(Job job)
    {
      var runs = operationRunService.GetByJob(job).Where(x => x.TechnologyOperation.Type == TechnologyOperationType.Final)
        .OrderBy(x => x.StartTime).AsEnumerable() ?? Array.Empty<JobOperationRun>();

      return new XmlExportJobFinal
      {
        Operations = runs.Select(GetOperation).ToArray(),
      };
    }

    /// <summary>
    /// A cycle's operations come from its own OperationRuns collection, not from the operation run
    /// service.
    /// </summary>
    public XmlExportJobCycle GetCycle(JobCycleRun cycleRun)
    {
      // Sorting by StartTime gives the exported operations the order in which they ran.
      var runs = cycleRun.OperationRuns.OrderBy(x => x.StartTime).AsEnumerable();

      return new XmlExportJobCycle
      {
        StartInfo = GetStartInfo(cycleRun),
        EndInfo = GetEndInfo(cycleRun),
        DurationInfo = GetDurationInfo(cycleRun),
        EquipmentStatistics = GetEquipmentStatistics(cycleRun),
        Operations = runs.Select(GetOperation).ToArray(),
      };
    }

    /// <summary>
    /// The specific subtype is created first, and the fields shared by every operation kind are
    /// then filled in on it.
    /// </summary>
    private XmlExportJobOperationBase GetOperation(JobOperationRun operationRun)
    {
      var operation = GetSpecialOperation(operationRun);

      operation.StartInfo = GetStartInfo(operationRun);
      operation.EndInfo = GetEndInfo(operationRun);
      operation.DurationInfo = GetDurationInfo(operationRun);
      operation.EquipmentStatistics = GetEquipmentStatistics(operationRun);
      operation.Name = operationRun.TechnologyOperation.Name;
      // Periods keep the order of JobRunPeriods as loaded; they are not sorted here.
      operation.Periods = operationRun.JobRunPeriods.Select(x => GetOperationPeriod(x)).ToArray();

      return operation;
    }

    private XmlExportJobOperationPeriod GetOperationPeriod(JobRunPeriod operationRunPeriod)
    {
      var operationPeriod = new XmlExportJobOperationPeriod()
      {
        StartTime = operationRunPeriod.Start,
        StartOperator = exportDataProvider.Get(operationRunPeriod.StartOperator),
        EndTime = operationRunPeriod.End.HasValue ? operationRunPeriod.End.Value : null,
        EndOperator = exportDataProvider.Get(operationRunPeriod.EndOperator),
        Duration = productionInfoDataService.GetActualDuration(operationRunPeriod)
      };

      return operationPeriod;
    }

    /// <summary>
    /// The checks run in order from the first case down; any run type not listed throws
    /// ArgumentOutOfRangeException, so a new run subtype needs its own case here.
    /// </summary>
    private XmlExportJobOperationBase GetSpecialOperation(JobOperationRun operationRun)
    {
      switch (operationRun)
      {
        case DataInputJobTechnologyOperationRun dataInput:
          return GetDataInputOperation(dataInput);
        case NcProgramJobTechnologyOperationRun ncProgram:
          return NcProgramOperation(ncProgram);
        case QualityControlJobTechnologyOperationRun qualityControl:
          return QualityControlOperation(qualityControl);
        case TextJobTechnologyOperationRun text:
          return GetTextOperation(text);
        default:
          throw new ArgumentOutOfRangeException(nameof(operationRun));
      }
    }

    /// <summary>
    /// Text, quality-control and NC-program operations export only the common fields that
    /// GetOperation fills in; the run passed in is not read.
    /// </summary>
    private XmlExportJobTextOperation GetTextOperation(TextJobTechnologyOperationRun text)
    {
      return new XmlExportJobTextOperation();
    }

    private XmlExportJobQualityControlOperation QualityControlOperation(QualityControlJobTechnologyOperationRun qualityControl)
    {
      return new XmlExportJobQualityControlOperation();
    }

    private XmlExportJobNcProgramOperation NcProgramOperation(NcProgramJobTechnologyOperationRun ncProgram)
    {
      return new XmlExportJobNcProgramOperation();
    }

    private XmlExportJobDataInputOperation GetDataInputOperation(DataInputJobTechnologyOperationRun dataInput)
    {
      var operationDataInput = new XmlExportJobDataInputOperation()
      {
        Data = GetDataInputData(dataInput)
      };

      return operationDataInput;
    }

    private XmlExportJobDataInputOperationData GetDataInputData(DataInputJobTechnologyOperationRun dataInput)
    {
      // Items are keyed by field name, with a null name becoming an empty string. Two items with
      // the same name, or two with null names, make ToDictionary throw ArgumentException.
      var dict = dataInput.Items.ToDictionary(x => x.Field.Name ?? string.Empty, x => x.Value);
      var dataInputData = new XmlExportJobDataInputOperationData()
      {
        Items = dict.Select(x => new XmlExportJobDataInputOperationDataItem
        {
          Field = x.Key,
          Value = x.Value
        }).ToArray()
      };

      return dataInputData;
    }

    private XmlExportJobStartInfo GetStartInfo(Job job)
    {
      // The current run period, when there is one, wins over the job's own start values.
      var runPeriod = runPeriodService.GetCurrent(job);
      // The operator and the time fall back on their own: if a current period has no
      // StartOperator, the job's StartOperator is used, but the time still comes from the period.
      var jobOperator = runPeriod?.StartOperator ?? job.StartOperator;
      var jobStart = runPeriod == null ? job.ActualStart : runPeriod.Start;

      var startInfo = new XmlExportJobStartInfo()
      {
        Operator = exportDataProvider.Get(jobOperator),
        StartTime = jobStart.HasValue ? jobStart.Value : null
      };

      return startInfo;
    }

    private XmlExportJobStartInfo GetStartInfo(JobCycleRun cycleRun)
    {
      var startInfo = new XmlExportJobStartInfo()
      {
        Operator = exportDataProvider.Get(cycleRun.StartOperator),
        StartTime = cycleRun.StartTime
      };

      return startInfo;
    }

    private XmlExportJobStartInfo GetStartInfo(JobOperationRun operationRun)
    {
      var startInfo = new XmlExportJobStartInfo()
      {
        Operator = exportDataProvider.Get(operationRun.StartOperator),
        StartTime = operationRun.StartTime
      };

      return startInfo;
    }

    /// <summary>
    /// Uses the job's own end operator and end time only when EndOperator is set; otherwise both
    /// come from the last run period.
    /// </summary>
    private XmlExportJobEndInfo GetEndInfo(Job job)
    {
      var jobOperator = job.EndOperator;
      var jobEnd = job.ActualEnd;

      if (jobOperator == null)
      {
        // The last period is the one with the latest Start; if the job has no periods, everything
        // taken from it below is null.
        var lastPeriod = runPeriodService.GetByJob(job).OrderByDescending(p => p.Start).FirstOrDefault();

        var operatorEnd = lastPeriod?.EndOperator;
        if (operatorEnd == null)
        {
          // A period that is still open has no EndOperator, so its StartOperator is used instead.
          operatorEnd = lastPeriod?.StartOperator;
        }
        jobOperator = operatorEnd;

        var periodEnd = lastPeriod?.End;
        var jobEndIfNoPeriodEnd = lastPeriod?.Start;

        // This replaces ActualEnd even if it has a value: the period's End is used, or its Start
        // if it is still open.
        jobEnd = periodEnd ?? jobEndIfNoPeriodEnd;
      }

      var endInfo = new XmlExportJobEndInfo()
      {
        Operator = exportDataProvider.Get(jobOperator),
        EndTime = jobEnd.HasValue ? (DateTimeOffset)jobEnd : DateTimeOffset.MinValue,
        EndStatus = job.Status,
        SecondaryStatus = job.SecondaryStatus
      };

      return endInfo;
    }

    private XmlExportJobOperationEndInfo GetEndInfo(JobCycleRun cycleRun)
    {
      var endInfo = new XmlExportJobOperationEndInfo()
      {
        Operator = exportDataProvider.Get(cycleRun.EndOperator ?? cycleRun.GetCurrentOperation()?.GetCurrentRunPeriod()?.EndOperator),
        EndTime = cycleRun.EndTime.HasValue ? cycleRun.EndTime.Value : null
      };

      return endInfo;
    }

    private XmlExportJobOperationEndInfo GetEndInfo(JobOperationRun operationRun)
    {
      var endInfo = new XmlExportJobOperationEndInfo()
      {
        Operator = exportDataProvider.Get(operationRun.EndOperator),
        EndTime = operationRun.EndTime.HasValue ? operationRun.EndTime.Value : null
      };
      return endInfo;
    }

    /// <summary>
    /// The difference is actual minus planned, so it is negative when the job finished under plan;
    /// for example, 60 min planned and 50 min actual gives -10 min. The cycle and operation
    /// overloads below work the same way.
    /// </summary>
    private XmlExportJobDurationInfo GetDurationInfo(Job job)
    {
      var plannedDuration = productionInfoDataService.GetPlannedDuration(job, job.Equipment);
      var actualDuration = productionInfoDataService.GetActualDuration(job);

      var durationInfo = new XmlExportJobDurationInfo()
      {
        PlannedDuration = plannedDuration,
        ActualDuration = actualDuration,
        DifferenceDuration = actualDuration - plannedDuration
      };

      return durationInfo;
    }

    private XmlExportJobDurationInfo GetDurationInfo(JobCycleRun cycleRun)
    {
      var plannedDuration = productionInfoDataService.GetPlannedDuration(cycleRun);
      var actualDuration = productionInfoDataService.GetActualDuration(cycleRun);

      var durationInfo = new XmlExportJobDurationInfo()
      {
        PlannedDuration = plannedDuration,
        ActualDuration = actualDuration,
        DifferenceDuration = actualDuration - plannedDuration
      };

      return durationInfo;
    }

    private XmlExportJobDurationInfo GetDurationInfo(JobOperationRun operationRun)
    {
      var plannedDuration = productionInfoDataService.GetPlannedDuration(operationRun);
      var actualDuration = productionInfoDataService.GetActualDuration(operationRun);

      var durationInfo = new XmlExportJobDurationInfo()
      {
        PlannedDuration = plannedDuration,
        ActualDuration = actualDuration,
        DifferenceDuration = actualDuration - plannedDuration
      };

      return durationInfo;
    }

    private XmlJobQuantityInfo GetQuantityInfo(Job job)
    {
      // Only production jobs carry an actual quantity; every other job gets
      // XmlJobQuantityInfo.Empty.
      if (job is ProductionJob productionJob)
      {
        var quantityInfo = new XmlJobQuantityInfo()
        {
          Accepted = productionJob.ActualQuantity.Accepted,
          Rejected = productionJob.ActualQuantity.Rejected,
          Undefined = productionJob.ActualQuantity.Undefined
        };

        return quantityInfo;
      }
      else
      {
        return XmlJobQuantityInfo.Empty;
      }
    }

    public XmlExportJobEquipmentStatistics GetEquipmentStatistics(Job job, DateTimeOffset timestamp)
    {
      var equipment = job.Equipment;

      // ActualStart must have a value, because the cast throws InvalidOperationException when it
      // is null.
      var start = (DateTimeOffset)job.ActualStart;
      var end = timestamp;

      // The end of the window is ActualEnd if set, otherwise the End of the current run period if
      // that exists and is closed, otherwise the timestamp passed in. For example, a running job
      // with no closed current period is measured from ActualStart up to the timestamp.
      if (job.ActualEnd.HasValue)
      {
        end = job.ActualEnd.Value;
      }
      else
      {
        var period = runPeriodService.GetCurrent(job);
        if (period != null && period.End.HasValue)
          end = period.End.Value;
      }

      var difference = equipmentStatisticsDataSource.GetDifference(equipment, start, end);

      return InnerGetEquipmentStatistics(difference);
    }

    public XmlExportJobEquipmentStatistics GetEquipmentStatistics(JobCycleRun cycleRun)
    {
      var equipment = cycleRun.Job.Equipment;

      var start = cycleRun.StartTime;
      // A cycle still running is measured up to the time provider's current time, so repeated
      // calls on an open cycle give growing values. Operation runs are treated the same way below.
      var end = cycleRun.EndTime ?? timeProvider.Now;

      var res = equipmentStatisticsDataSource.GetDifference(equipment, start, end);

      return InnerGetEquipmentStatistics(res);
    }

    public XmlExportJobEquipmentStatistics GetEquipmentStatistics(JobOperationRun operationRun)
    {
      var equipment = operationRun.Job.Equipment;

      var start = operationRun.StartTime;
      var end = operationRun.EndTime ?? timeProvider.Now;

      var res = equipmentStatisticsDataSource.GetDifference(equipment, start, end);

      return InnerGetEquipmentStatistics(res);
    }

    /// <summary>
    /// The start, end and difference values are all copied from the data source's result; EndValue
    /// minus StartValue is not computed here.
    /// </summary>
    private XmlExportJobEquipmentStatistics InnerGetEquipmentStatistics(EquipmentStatisticsDifference difference)
    {
      var equipmentStatistics = new XmlExportJobEquipmentStatistics()
      {
        NumberOfMachinedParts = new NumberStatisitcs()
        {
          StartValue = difference.StartEvent.TotalNumberOfMachinedParts,
          EndValue = difference.EndEvent.TotalNumberOfMachinedParts,
          Difference = difference.NumberOfMachinedParts
        },
        PowerOnPeriod = new TimeSpanStatisitcs()
        {
          StartValue = difference.StartEvent.PowerOnPeriod,
          EndValue = difference.EndEvent.PowerOnPeriod,
          Difference = difference.PowerOnPeriod,
        },
        AutomaticOperationTime = new TimeSpanStatisitcs()
        {
          StartValue = difference.StartEvent.AutomaticOperationTime,
          EndValue = difference.EndEvent.AutomaticOperationTime,
          Difference = difference.AutomaticOperationTime
        },
        CuttingTime = new TimeSpanStatisitcs()
        {
          StartValue = difference.StartEvent.CuttingTime,
          EndValue = difference.EndEvent.CuttingTime,
          Difference = difference.CuttingTime
        }
      };

      return equipmentStatistics;
    }

    public XmlExportJobOperatorShift[] GetOperatorShifts(Job job)
    {
      // A job that has not started gets an empty shift list, because the overlap window below
      // needs a start.
      if (job.ActualStart == null)
      {
        return [];
      }

      var startJobTime = (DateTimeOffset)job.ActualStart;
      // An unfinished job is treated as running up to now.
      var endJobTime = job.ActualEnd ?? timeProvider.Now;

      // A shift on the job's equipment matches if it starts inside the job, ends inside it, or
      // covers it from before to after (or is still open). For a job from 08:00 to 12:00, a shift
      // from 06:00 to 14:00 matches the third test, and an open shift from 11:00 matches the
      // first.
      var res = Query.All<PersonalShift>()
        .Where(ps => ps.Equipment.Id == job.Equipment.Id
        && ((ps.Start >= startJobTime && ps.Start <= endJobTime) // shift start during job work
          || (ps.End.HasValue && ps.End.Value >= startJobTime && ps.End.Value <= endJobTime) // shift end during job work
          || (ps.Start <= startJobTime && (!ps.End.HasValue || ps.End.Value >= endJobTime)))) // shift started before, but ended after or still active
        .ToList()
        .Select(shift => new XmlExportJobOperatorShift
        {
          Operator = exportDataProvider.Get(shift.Employee),
          ActualStartTime = shift.Start,
          ActualEndTime = shift.End.HasValue ? shift.End.Value : null
        })
        .ToArray();

      return res;
    }
  }
}
