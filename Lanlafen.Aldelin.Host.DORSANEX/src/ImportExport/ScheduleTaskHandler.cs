/*
 * Carries out XML schedule tasks against jobs. Process picks a branch by task type: it creates or
 * updates jobs from operation descriptions and moves them through schedule, start and complete; it
 * soft-removes jobs; or it applies single-job patches. Failures for each operation are caught and
 * added as text to one shared warnings list, so a batch keeps going; the single-operation tasks
 * turn the first warning into an exception. Progress is reported as a running percent through
 * jobService.NotifyJobsUpdateProgress, and Process clears that notification in its finally block
 * whatever branch ran.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DORSANEX.Core.ImportExport;
using DORSANEX.Core.Security;
using DORSANEX.Core.Services;
using Microsoft.Extensions.Logging;
using Lanlafen.Core;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX.ImportExport
{
  public partial class ScheduleTaskHandler : XmlTaskHandlerBase
  {
    private readonly IJobService jobService;
    private readonly IJobComponentService jobComponentService;
    private readonly IJobPoolService jobPoolService;
    private readonly IMediaFileDataService mediaFileService;
    private readonly ICurrentUserProvider userProvider;
    private readonly IDateTimeOffsetProvider timeProvider;
    private readonly ILogger<ScheduleTaskHandler> logger;

    /// <summary>
    /// Jobs already in one of these statuses are left as they are by RegressOperationStateFor.
    /// </summary>
    private readonly JobStatus[] stopStatuses = new[] {JobStatus.Completed};
    /// <summary>
    /// Statuses that count as in process: RegressOperationStateFor never moves these back to a
    /// clearStatuses value, and UpdateOperationParams refuses to change them.
    /// </summary>
    private readonly JobStatus[] processStatuses = new[] {JobStatus.Started};
    /// <summary>
    /// Incoming statuses that would undo progress; they are checked together with processStatuses
    /// so a started job is not moved back.
    /// </summary>
    private readonly JobStatus[] clearStatuses = new[] {JobStatus.New, JobStatus.Scheduled};

    /// <summary>
    /// Each operation's share of a 100 percent progress bar. A count of zero or less is treated as
    /// one, so there is no division by zero. Example: 8 operations give 12.5 each, and 0 operations
    /// give 100.
    /// </summary>
    private double CalculateOperationPercentValue(int operationCount)
    {
      return (double)100 / (operationCount > 0 ? operationCount : 1);
    }

    /// <summary>
    /// Returns the job whose ExternalIdentifier matches the operation, updated in place, or creates
    /// a new job through jobService.Create and then fills its links, reserves, tags, description
    /// and comment. Any exception becomes a warning and the method returns null, so every caller
    /// must check for null.
    /// </summary>
    private Job CreateOperation(OperationXml operation, List<string> warnings)
    {
      try
      {
        //операция может уже существовать
        if (!string.IsNullOrWhiteSpace(operation.Identifier))
        {
          // SingleOrDefault throws when two jobs share the identifier; the catch below turns that
          // into a warning.
          var existJob = Query
            .All<Job>()
            .SingleOrDefault(j => j.ExternalIdentifier == operation.Identifier);

          // A job that already exists is updated and returned, and none of the creation steps
          // below run.
          if (existJob is not null)
          {
            var jobUpdateWarnings = new List<string>();
            UpdateOperationParams(existJob, operation, jobUpdateWarnings);
            return existJob;
          }
        }

        // An unknown stage throws from the helper before anything is created, and the failure is
        // reported as a warning.
        var techStageId = GetTechnologyStageId(operation.TechnologyStage);

        // An operation with no identifier gets a fresh GUID, so the new job still has a unique
        // ExternalIdentifier.
        var request = new JobModificationRequest
        {
          ExternalIdentifier =
            string.IsNullOrWhiteSpace(operation.Identifier) ? Guid.NewGuid().ToString() : operation.Identifier,
          TechnologyStageId = techStageId
        };

        // Only these two operation subtypes set a production type and type-specific data; any
        // other subtype sends the request without them.
        switch (operation)
        {
          case MaintenanceOperationXml maintenance:
            // The return value of TryParse is not checked; when the name does not match, type
            // keeps the enum's default value.
            Enum.TryParse(maintenance.Type.ToString(), out MaintenanceType type);

            request.ProductionType = ProductionType.Maintenance;
            request.MaintenanceJobData = new MaintenanceJobRequestData
            {
              Cause = maintenance.Reason,
              Type = type
            };
            break;
          case ProductionOperationXml production:
          {
            // A missing ProductVersion element gives a null id and does not throw.
            var productVersionId = GetProductVersionId(production.ProductVersion);

            request.ProductionType = production.ProductionType;
            request.Name = production.Order;
            request.ProductionJobData = new ProductionJobRequestData
            {
              ProductVersionId = productVersionId,
              Quantity = production.ScheduledQuantity,
              Lot = production.BatchNumber
            };
            break;
          }
        }

        var entity = jobService.Create(request);

        // A null from jobService.Create is reported as an unsupported operation type; the catch
        // below turns it into a warning.
        if (entity is null)
          throw new NotSupportedException($"Operations with type '{operation.GetType().Name}' is not supported");

        // These steps run after Create because they work on the new entity; UpdateComponents needs
        // its Id to read and create reserves.
        UpdateFilesAndLinks(entity, operation);

        UpdateComponents(entity, operation);

        UpdateTags(entity, operation.Tags);

        entity.Description = operation.Description;
        entity.Comment = operation.Comment;

        return entity;
      }
      catch (Exception ex)
      {
        // When warnings is null, the failure is not recorded and the caller only sees the null
        // return.
        warnings?.Add($"Operation '{operation.Identifier}' can't be created. Error: {ex.Message}; Stack trace: {ex.StackTrace}");
      }

      return null;
    }

    /// <summary>
    /// Merges tags by Name. Each source tag overwrites the existing tag with the same name, or a
    /// new JobTag owned by the job. With Put, existing tags that are missing from the source are
    /// removed through the session. Duplicate names in either list make ToDictionary throw.
    /// Example: the job has A and B, and the source has B and C. With Put, B is overwritten, C is
    /// created and A is removed; with any other method, A is kept.
    /// </summary>
    private void UpdateTags(Job result, TagCollectionXml tagCollection)
    {
      var sourceTagsArray = tagCollection.InnerList;
      var updateMethod = tagCollection.UpdateMethod;
      var originalTags = result.Tags.ToDictionary(t => t.Name, t => t);
      var sourceTags = sourceTagsArray.ToDictionary(t => t.Name, t => t);
      var assigner = new Action<JobTag, TagXml>((target, source) =>
      {
        target.Name = source.Name;
        target.Text = source.Text;
        // A blank icon or color falls back to a check icon and black, so every tag gets a value.
        target.Icon = string.IsNullOrWhiteSpace(source.Icon) ? "fa fa-check" : source.Icon;
        target.Color = string.IsNullOrWhiteSpace(source.Color) ? "black" : source.Color;
      });

      foreach (var srckey in sourceTags.Keys)
      {
        // A name not on the job gets a new JobTag whose Owner is the job; the assigner then fills
        // it like an existing tag.
        if (!originalTags.TryGetValue(srckey, out var target))
          target = new JobTag {Owner = result};

        var source = sourceTags[srckey];
        assigner(target, source);
      }

      // Only Put removes tags; any other update method only adds and overwrites.
      if (updateMethod == ObjectUpdateMethod.Put)
      {
        //удаляем лишние
        var tagsForRemove = originalTags
          .Where(t => !sourceTags.ContainsKey(t.Key))
          .Select(t => t.Value)
          .ToArray();
        Session.Current.Remove(tagsForRemove);
      }
    }

    /// <summary>
    /// Syncs component reserves for production operations only, keyed by product code and batch.
    /// Existing reserves are joined to ProductVersion to get the product code, and duplicates of a
    /// key collapse to the first one. Source quantities are added up per key. Example: the job
    /// holds (P1, L1) at 5; the source has (P1, " L1 ") at 2, (P1, L1) at 3 and (P2, L2) at 4. The
    /// result is that (P1, L1) is updated to 5 and (P2, L2) is created with 4.
    /// </summary>
    private void UpdateComponents(Job operation, OperationXml source)
    {
      if (source is ProductionOperationXml production)
      {
        var existedReserves = jobComponentService.GetReserved(operation.Id)
          .Join(Query.All<ProductVersion>(), r => r.ComponentId, pv => pv.Id,
            (r, pv) => new {r.Id, r.ComponentId, ProductCode = pv.Product.Code, Batch = r.Batch, r.Quantity})
          .GroupBy(r => new {r.ProductCode, r.Batch})
          .ToDictionary(gr => gr.Key, gr => gr.FirstOrDefault());

        // The batch is trimmed before grouping, so entries that differ only by surrounding spaces
        // add together. A null Batch throws, and the caller's catch turns that into a warning.
        var sourceReserves = production.ReservedComponents
          .GroupBy(r => new {ProductCode = r.Component.ProductCode, Batch = r.Batch.Trim()})
          .ToDictionary(gr => gr.Key, gr => gr.DefaultIfEmpty().Sum(r => r == null ? decimal.Zero : r.Quantity));

        //удаляем лишние резервы
        var deleteReserveIds = existedReserves
          .Where(r => !sourceReserves.ContainsKey(r.Key))
          .Select(gr => gr.Value.Id)
          .ToArray();
        var updateReserves = existedReserves
          .Where(r => sourceReserves.ContainsKey(r.Key))
          .ToDictionary(ss => ss.Key, ss => ss.Value);
        var createReserves = sourceReserves
          .Where(r => !existedReserves.ContainsKey(r.Key))
          .ToDictionary(ss => ss.Key, ss => ss.Value);

        // Removals run first, then quantity updates, then new reserves. Updates use the summed
        // source quantity for each key.
        jobComponentService.RemoveReserve(deleteReserveIds);
        foreach (var updKvp in updateReserves)
        {
          var updateQuantity = sourceReserves[updKvp.Key];
          jobComponentService.UpdateReserve(updKvp.Value.Id, updateQuantity);
        }

        foreach (var newKvp in createReserves)
        {
          jobComponentService.CreateReserve(operation.Id, newKvp.Key.ProductCode, newKvp.Key.Batch, newKvp.Value);
        }
      }
    }

    /// <summary>
    /// Files are updated first, then links. Links are always synced with Put here, so a null
    /// DocumentLinks collection counts as an empty list and removes every existing link.
    /// </summary>
    private void UpdateFilesAndLinks(Job operation, OperationXml source)
    {
      UpdateFiles(operation, source);

      var links = (source.DocumentLinks ?? new DocumentLinkCollectionXml()).InnerList;
      UpdateLinks(operation, links, ObjectUpdateMethod.Put);
    }

    /// <summary>
    /// Links are matched on the key "[type name] link", and duplicates collapse to the first one.
    /// With Put, existing links missing from the source are removed. Source links with no match are
    /// created for this job, and matching ones are left unchanged. Example: the job has "[A] x" and
    /// "[B] y", and the source has "[B] y" and "[A] z". With Put, "[A] x" is removed and "[A] z" is
    /// created.
    /// </summary>
    private void UpdateLinks(Job operation, DocumentLinkXml[] source, ObjectUpdateMethod updateMethod = ObjectUpdateMethod.Put)
    {
      var originalLinks = operation.DocumentLinks.AsEnumerable()
        .GroupBy(dl => $"[{dl.DocumentType.GetName()}] {dl.Link}").ToDictionary(gr => gr.Key, gr => gr.First());
      var sourceLinks = source.GroupBy(dl => $"[{dl.Type.GetName()}] {dl.Link}").ToDictionary(gr => gr.Key, gr => gr.First());

      if (updateMethod == ObjectUpdateMethod.Put)
      {
        var deleteLinks = originalLinks
          .Where(d => !sourceLinks.ContainsKey(d.Key))
          .ToArray();

        //Удаляем неиспользуемое
        Session.Current.Remove(deleteLinks.Select(l => l.Value).ToArray());
      }

      var newLinks = sourceLinks
        .Where(l => !originalLinks.ContainsKey(l.Key))
        .Select(l => l.Value)
        .ToArray();
      foreach (var newLink in newLinks)
      {
        //Создаем новое для этой операции если нужно
        var _ = new JobDocumentLink(operation, newLink.Type, newLink.Link);
      }
    }

    /// <summary>
    /// Moves a job back when the incoming XML needs it. A Scheduled job is unscheduled when the XML
    /// asks for New, or when it asks for Scheduled with a different planned start, planned end or
    /// equipment. No change is made when the transition table already allows the incoming status,
    /// when the job is completed, or when a started job would go back to New or Scheduled. Failures
    /// become warnings.
    /// </summary>
    private void RegressOperationStateFor(Job job, OperationXml operationXml, List<string> warnings, DateTimeOffset timeStamp, string currentOperatorSid)
    {
      try
      {
        var operationXmlStatus = operationXml.Status;
        var allowedTransitions = Job.AllowedStatusTransitions[(job.Status, job.SecondaryStatus)];
        // If the table for the job's current status pair allows going straight to the incoming
        // status with no secondary status, there is nothing to undo.
        if (allowedTransitions is not null && allowedTransitions.Contains((operationXmlStatus, SecondaryJobStatus.None)))
          return;

        if (job.Status.In(stopStatuses))
          return;

        // A job that is in process is never moved back to New or Scheduled.
        if (job.Status.In(processStatuses) && operationXmlStatus.In(clearStatuses))
          return;

        switch (operationXmlStatus)
        {
          case JobStatus.New:
            if (job.Status == JobStatus.Scheduled)
            {
              jobService.Unschedule(job.Id, timeStamp, currentOperatorSid);
            }
            break;
          case JobStatus.Scheduled:
            // A scheduled job whose planned window or equipment name differs from the XML is
            // unscheduled.
            if (job.Status == JobStatus.Scheduled &&
                (job.PlannedStart != operationXml.ScheduledStartTime || job.PlannedEnd != operationXml.ScheduledEndTime ||
                 job.Equipment.Name != operationXml.Equipment.EquipmentName))
            {
              jobService.Unschedule(job.Id, timeStamp, currentOperatorSid);
            }
            break;
        }
      }
      catch (Exception ex)
      {
        warnings?.Add($"Operation '{job.ExternalIdentifier}' can't be regressed. Error: {ex.Message}; Stack trace: {ex.StackTrace}");
      }
    }

    /// <summary>
    /// Moves the job forward to the XML status. Scheduled only schedules. Started schedules and
    /// then starts. Completed schedules, starts and then completes. Schedule and Start are skipped
    /// when the job already has the same equipment, window, time and status. Any exception, for
    /// example from a missing actual time, becomes a warning.
    /// </summary>
    private void ProcessOperationState(Job job, OperationXml operation, List<string> warnings,
      DateTimeOffset timeStamp, string currentOperatorSid)
    {
      try
      {
        // New needs no scheduling, starting or completing.
        if (operation.Status == JobStatus.New)
          return;

        var equipment = GetEquipment(operation.Equipment);
        // Planned times missing from the XML fall back to DateTimeOffset.Now, which is the local
        // clock and not timeProvider.
        var scheduledStart = operation.ScheduledStartTime ?? DateTimeOffset.Now;
        var scheduledEnd = operation.ScheduledEndTime ?? DateTimeOffset.Now;

        switch (operation.Status)
        {
          case JobStatus.Scheduled:
          {
            // The job is rescheduled when its equipment name, planned window or status differs
            // from the target. Scheduling needs equipment.Id, so XML with no equipment throws here
            // and the failure becomes a warning.
            if (job.Equipment?.Name != equipment?.Name || job.PlannedStart != scheduledStart ||
                job.PlannedEnd != scheduledEnd || job.Status != JobStatus.Scheduled)
              jobService.Schedule(job.Id, equipment.Id, scheduledStart, scheduledEnd, timeStamp,
                currentOperatorSid);
            break;
          }
          case JobStatus.Started:
          {
            if (job.Equipment?.Name != equipment?.Name || job.PlannedStart != scheduledStart ||
                job.PlannedEnd != scheduledEnd || job.Status != JobStatus.Scheduled)
              jobService.Schedule(job.Id, equipment.Id, scheduledStart, scheduledEnd, timeStamp, currentOperatorSid);

            // Started requires an actual start time. A null value throws and becomes a warning.
            if (job.ActualStart != operation.ActualStartTime!.Value || job.Status != JobStatus.Started)
              jobService.Start(job.Id, operation.ActualStartTime!.Value, currentOperatorSid, currentOperatorSid, null);
            break;
          }
          case JobStatus.Completed:
          {
            if (job.Equipment?.Name != equipment?.Name || job.PlannedStart != scheduledStart ||
                job.PlannedEnd != scheduledEnd || job.Status != JobStatus.Scheduled)
              jobService.Schedule(job.Id, equipment.Id, scheduledStart, scheduledEnd, timeStamp, currentOperatorSid);

            // Start runs again unless the job is already Started with the same actual start time.
            if (job.ActualStart != operation.ActualStartTime!.Value || job.Status != JobStatus.Started)
              jobService.Start(job.Id, operation.ActualStartTime!.Value, currentOperatorSid, currentOperatorSid, null);

            // Complete always runs for a Completed target and needs ActualEndTime; a null end time
            // throws and becomes a warning.
            jobService.Complete(job.Id, operation.ActualEndTime!.Value, currentOperatorSid, currentOperatorSid, null, null, null, null, null, false);
            break;
          }
        }
      }
      catch (Exception ex)
      {
        warnings?.Add($"Operation '{operation.Identifier}' can't be processed. Error: {ex.Message}; Stack trace: {ex.StackTrace}");
      }
    }

    /// <summary>
    /// No equipment element gives null. An unknown equipment name throws from the helper.
    /// </summary>
    private Equipment GetEquipment(EquipmentXml equipment)
    {
      if (equipment == null)
        return null;

      return XmlTaskHelper.GetWorkCenterOrThrow(equipment.EquipmentName);
    }

    /// <summary>
    /// No version element gives null. An unknown product code or version number throws from the
    /// helper.
    /// </summary>
    private long? GetProductVersionId(ProductVersionIdentXml version)
    {
      if (version is null)
        return default;

      return XmlTaskHelper.GetProductVersionOrThrow(version.ProductCode, version.VersionNumber).Id;
    }

    /// <summary>
    /// No stage element gives null. An unknown stage throws from the helper.
    /// </summary>
    private long? GetTechnologyStageId(TechnologyStageIdentXml stageIdent)
    {
      if (stageIdent is null)
        return default;

      return XmlTaskHelper.GetTechnologyStageOrThrow(stageIdent).Id;
    }

    /// <summary>
    /// Returns true when the stored files and the XML names are different sets. That is the case
    /// when the counts differ, or when the sorted, joined, upper-cased names differ. A null XML
    /// list counts as empty. Example: stored "a.pdf" and "B.PDF" against XML "b.pdf" and "A.pdf"
    /// compare as equal, so the result is false.
    /// </summary>
    private bool IsMediaFilesNeedUpdate(MediaFile[] mediaFiles, string[] xmlMediaFiles)
    {
      if (xmlMediaFiles is null)
        xmlMediaFiles = Array.Empty<string>();

      if (mediaFiles.Length != xmlMediaFiles.Length)
        return true;

      var originalFilesNames = string.Join("; ",
        mediaFiles.Select(f => f.Storage.FileName).OrderBy(n => n)).ToUpperInvariant();
      var xmlFilesNames = string.Join("; ", xmlMediaFiles.OrderBy(n => n)).ToUpperInvariant();
      if (originalFilesNames != xmlFilesNames)
        return true;

      return false;
    }

    /// <summary>
    /// Adds step to the running total and sends it rounded to a whole percent. Example: three steps
    /// of 33.33 give 99.99, which is sent as 100.
    /// </summary>
    private void TickProgress(double step, ref double currentValue)
    {
      currentValue += step;
      jobService.NotifyJobsUpdateProgress(true, (int)Math.Round(currentValue, 0));
    }

    /// <summary>
    /// Soft-removes jobs by external identifier. Empty and duplicate ids are dropped first. Half of
    /// each job's progress share is ticked as entities load, and the other half after removal.
    /// Postponed jobs are hidden instead of removed, and jobs marked PostponedAndShiftJob match
    /// neither query. Removal errors and any exception become warnings, and progress ends at 100
    /// and is then hidden.
    /// </summary>
    private void RemoveOperationsFromSchedule(string[] operationsIDs, List<string> warnings)
    {
      var scheduledStart = timeProvider.Now;
      var currOperator = userProvider.GetCurrentUserSid();
      operationsIDs = operationsIDs.Where(s => !string.IsNullOrEmpty(s)).Distinct().ToArray();
      var currentProgress = (double)0;
      var operationProgressValue = (double)0;
      // Example: 4 ids give 25 percent each, so each tick is 12.5.
      operationProgressValue = CalculateOperationPercentValue(operationsIDs.Length) / 2;

      //Clear progress
      jobService.NotifyJobsUpdateProgress(true, (int)Math.Round(currentProgress, 0));

      // A local function that captures currentProgress, so ticks from materialization events add
      // to the same total the method reports at the end.
      void SessionOnEntityMaterialized(object s, EntityEventArgs e)
      {
        TickProgress(operationProgressValue, ref currentProgress);
      }

      // The handler is attached only while the two queries run, so every entity loaded by them
      // advances progress. It is detached before the service calls below.
      Session.Current.Events.EntityMaterialized += SessionOnEntityMaterialized;
      var jobSources = Query.All<Job>().Where(j => operationsIDs.Contains(j.ExternalIdentifier))
        .Where(x => x.SecondaryStatus != SecondaryJobStatus.Postponed &&
                    x.SecondaryStatus != SecondaryJobStatus.PostponedAndShiftJob).ToArray();

      var postponedJobsSources = Query.All<Job>().Where(j => operationsIDs.Contains(j.ExternalIdentifier))
        .Where(x => x.SecondaryStatus == SecondaryJobStatus.Postponed).ToArray();

      Session.Current.Events.EntityMaterialized -= SessionOnEntityMaterialized;
      try
      {
        // Postponed jobs are hidden through the job service instead of being soft-removed, using
        // the same operator.
        postponedJobsSources.ForEach(x => jobService.HidePostponed(x.Id, timeProvider.Now, currOperator));

        // SoftRemove hands back errors for individual jobs instead of throwing. An error carries
        // the job id in its warning only when it is a JobRemoveException.
        var errors = jobService.SoftRemove(jobSources, currOperator, scheduledStart);
        warnings.AddRange(
          errors.Select(ex =>
            ex is JobRemoveException jobRemoveEx
              ? $"Operation '{jobRemoveEx.JobId}' can't be removed. Error: {ex.Message}; Stack trace: {ex.StackTrace}"
              : $"Operation can't be removed. Error: {ex.Message}; Stack trace: {ex.StackTrace}")
        );
      }
      catch (Exception ex)
      {
        warnings.Add($"Something went wrong while operations removing. Error: {ex.Message}; Stack trace: {ex.StackTrace}");
      }

      // The second half of progress is added in one step for the jobs that were passed to
      // SoftRemove.
      TickProgress(operationProgressValue * jobSources.Length, ref currentProgress);

      // Progress is pushed to 100 and then hidden, so the bar never stays partly filled.
      jobService.NotifyJobsUpdateProgress(true, 100);
      jobService.NotifyJobsUpdateProgress(false, 0);
    }

    /// <summary>
    /// Applies XML fields to an existing job unless the job is in a process status, in which case
    /// it warns, logs and stops. The XML subtype must match the job subtype, otherwise a warning is
    /// added and nothing changes. Then links, reserves, tags, description and comment are synced
    /// the same way as in CreateOperation. Exceptions become warnings.
    /// </summary>
    private void UpdateOperationParams(Job operation, OperationXml source, List<string> warnings)
    {
      try
      {
        //проверяем, что Job в состоянии INPROCESS - обновление запрещено
        if (operation.Status.In(processStatuses))
        {
          var warning = "Parameters of operation in process status '" + operation.Status.GetName() + "' can't be modified";
          warnings?.Add(warning);
          logger.LogWarning(warning);
          return;
        }

        switch (source)
        {
          case ProductionOperationXml production:
          {
            //operation type validation
            if (operation is not ProductionJob job)
            {
              warnings.Add("Operation must be a poduction");
              return;
            }

            // A technology stage takes priority over an explicit ProductVersion: the product
            // version comes from the stage's technology.
            if (production.TechnologyStage is not null)
            {
              var stage = XmlTaskHelper.GetTechnologyStageOrThrow(production.TechnologyStage);
              var productVersion = stage.TechnologyVersion.Technology.ProductVersion;
              job.Update(production.ProductionType, production.Order, production.BatchNumber, productVersion,
                stage, production.ScheduledQuantity, production.Comment);
            }
            else if (production.ProductVersion is not null)
            {
              var productVersion = XmlTaskHelper.GetProductVersionOrThrow(production.ProductVersion.ProductCode,
                production.ProductVersion.VersionNumber);

              job.Update(production.ProductionType, production.Order, production.BatchNumber, productVersion, null,
                production.ScheduledQuantity, production.Comment);
            }
            else
            {
              // With neither stage nor version given, both are passed as null to Update.
              job.Update(production.ProductionType, production.Order, production.BatchNumber, null, null,
                production.ScheduledQuantity, production.Comment);
            }
          }
            break;
          case MaintenanceOperationXml maintenance:
          {
            //operation type validation
            if (operation is not MaintenanceJob job)
            {
              warnings.Add("Operation must be a maintenance");
              return;
            }

            // Enum.Parse matches by name and throws when there is no match; the catch below turns
            // that into a warning.
            var mType = (MaintenanceType)Enum.Parse(typeof(MaintenanceType), maintenance.Type.ToString());
            // An existing name is kept, and only a null name gets the default.
            job.Name = job.Name ?? "Maintenance";
            job.Type = mType;
            job.Cause = maintenance.Reason;
          }
            break;
        }

        UpdateFilesAndLinks(operation, source);

        UpdateComponents(operation, source);

        UpdateTags(operation, source.Tags);

        operation.Description = source.Description;
        operation.Comment = source.Comment;
      }
      catch (Exception ex)
      {
        warnings?.Add(
          $"Operation '{operation.ExternalIdentifier}' can't be updated. Error: {ex.Message}; Stack trace: {ex.StackTrace}");
      }
    }

    /// <summary>
    /// Routes one patch task to its handler and collects that handler's "not found" warnings. The
    /// warnings are passed out so Process can throw for a single patch or gather them for a batch.
    /// An unknown task type throws NotSupportedException.
    /// </summary>
    private XmlTaskResultBase ApplyOperationPatch(XmlTaskBase patch, out IEnumerable<string> warnings)
    {
      var operationWarnings = new List<string>();
      XmlTaskResultBase value = null;

      switch (patch)
      {
        case ScheduleOperationTaskXml scheduleTask:
          value = InnerScheduleTask(scheduleTask, operationWarnings);
          break;
        case RunOperationTaskXml runTask:
          value = InnerRunTask(runTask, operationWarnings);
          break;
        case CompleteOperationTaskXml completeTask:
          value = InnerCompleteTask(completeTask, operationWarnings);
          break;
        case UpdateOperationDocumentsTaskXml documentsTask:
          value = InnerUpdateDocumentsTask(documentsTask, operationWarnings);
          break;
        case UpdateOperationTagsTaskXml tagsTask:
          value = InnerUpdateTagsTask(tagsTask, operationWarnings);
          break;
        case UnscheduleOperationTaskXml unscheduleTask:
          value = InnerUnscheduleTask(unscheduleTask, operationWarnings);
          break;
        case PushOperationToPoolTaskXml pushOperationTask:
          value = InnerPushToPoolTask(pushOperationTask, operationWarnings);
          break;
        case RemoveOperationFromPoolTaskXml removeOperationTask:
          value = InnerRemoveJobFromPoolTask(removeOperationTask, operationWarnings);
          break;
        default:
          throw new NotSupportedException($"Task type '{patch.GetType().Name}' isn't patchType");
      }

      warnings = operationWarnings;
      return value;
    }

    /// <summary>
    /// Finds the job by external identifier, unschedules it at the local clock's time and returns
    /// the mapped job. A missing job gives a warning and a null result.
    /// </summary>
    private XmlTaskResultBase InnerUnscheduleTask(UnscheduleOperationTaskXml unscheduleTask, List<string> warnings)
    {
      XmlTaskResultBase result = null;
      var job = jobService.GetByExternalId(unscheduleTask.ExternalIdentifier);
      if (job is not null)
      {
        jobService.Unschedule(job.Id, DateTimeOffset.Now, userProvider.GetCurrentUserSid());
        result = Map<XmlTaskResultOperation>(job);
      }
      else
        warnings.Add($"Job with identifier '{unscheduleTask.ExternalIdentifier}' not found");

      return result;
    }

    /// <summary>
    /// Each missing item, the job or the pool, gets its own warning. The pool is the first one with
    /// an exactly equal name. When both exist, the job is unscheduled and then added to the pool
    /// with the task's order and time window.
    /// </summary>
    private XmlTaskResultBase InnerPushToPoolTask(PushOperationToPoolTaskXml task, List<string> warnings)
    {
      XmlTaskResultBase result = null;
      var job = jobService.GetByExternalId(task.ExternalIdentifier);
      var pool = jobPoolService.GetJobPools().FirstOrDefault(p => p.Name == task.JobPoolName);

      if (job is null)
      {
        warnings.Add($"Job with identifier '{task.ExternalIdentifier}' not found");
      }

      if (pool is null)
      {
        warnings.Add($"Job pool with name '{task.JobPoolName}' not found");
      }

      if (job is not null && pool is not null)
      {
        jobService.Unschedule(job.Id, DateTimeOffset.Now, userProvider.GetCurrentUserSid());
        jobPoolService.AddJobToPool(pool.Id, job.Id, task.Order, task.EarlestStartTime, task.LatestEndTime);

        result = new XmlTaskEmptyResult();
      }

      return result;
    }

    /// <summary>
    /// Removes the job found by external identifier through RemoveJobsFromPools. A missing job
    /// gives a warning and a null result.
    /// </summary>
    private XmlTaskResultBase InnerRemoveJobFromPoolTask(RemoveOperationFromPoolTaskXml task, List<string> warnings)
    {
      XmlTaskResultBase result = null;
      var job = jobService.GetByExternalId(task.ExternalIdentifier);

      if (job is not null)
      {
        jobPoolService.RemoveJobsFromPools(new[] {job.Id});
        result = new XmlTaskEmptyResult();
      }
      else
      {
        warnings.Add($"Job with identifier '{task.ExternalIdentifier}' not found");
      }

      return result;
    }

    /// <summary>
    /// Tags are synced using the task collection's own UpdateMethod, so a non-Put method keeps tags
    /// that are not listed.
    /// </summary>
    private XmlTaskResultBase InnerUpdateTagsTask(UpdateOperationTagsTaskXml tagsTask, List<string> warnings)
    {
      XmlTaskResultBase result = null;
      var job = jobService.GetByExternalId(tagsTask.ExternalIdentifier);
      if (job is not null)
      {
        UpdateTags(job, tagsTask.Tags);
        result = new XmlTaskEmptyResult();
      }
      else
        warnings.Add($"Job with identifier '{tagsTask.ExternalIdentifier}' not found");

      return result;
    }

    /// <summary>
    /// Unlike UpdateFilesAndLinks, which always uses Put, this uses the collection's UpdateMethod,
    /// so existing links are removed only when the task asks for Put.
    /// </summary>
    private XmlTaskResultBase InnerUpdateDocumentsTask(UpdateOperationDocumentsTaskXml documentsTask,
      List<string> warnings)
    {
      XmlTaskResultBase result = null;
      var job = jobService.GetByExternalId(documentsTask.ExternalIdentifier);
      if (job is not null)
      {
        UpdateLinks(job, documentsTask.DocumentLinks.InnerList, documentsTask.DocumentLinks.UpdateMethod);
        result = new XmlTaskEmptyResult();
      }
      else
        warnings.Add($"Job with identifier '{documentsTask.ExternalIdentifier}' not found");

      return result;
    }

    private XmlTaskResultBase InnerCompleteTask(CompleteOperationTaskXml completeTask, List<string> warnings)
    {
      XmlTaskResultBase result = null;
      var job = jobService.GetByExternalId(completeTask.ExternalIdentifier);
      if (job is not null)
      {
        var currentUserSid = userProvider.GetCurrentUserSid();
        jobService.Complete(job.Id, completeTask.EndTime, currentUserSid, currentUserSid, null, null, null, null, null, false);
        // The job is reloaded after Complete so the result reflects its new state.
        result = Map<XmlTaskResultOperation>(jobService.GetByExternalId(completeTask.ExternalIdentifier));
      }
      else
      {
        warnings.Add($"Job with identifier '{completeTask.ExternalIdentifier}' not found");
      }

      return result;
    }

    private XmlTaskResultBase InnerRunTask(RunOperationTaskXml runTask, List<string> warnings)
    {
      XmlTaskResultBase result = null;
      var job = jobService.GetByExternalId(runTask.ExternalIdentifier);
      if (job is not null)
      {
        var currentUserSid = userProvider.GetCurrentUserSid();
        jobService.Start(job.Id, runTask.StartTime, currentUserSid, currentUserSid, null);
        // The job is reloaded after Start so the mapped result shows the new status and start
        // time.
        result = Map<XmlTaskResultOperation>(jobService.GetByExternalId(runTask.ExternalIdentifier));
      }
      else
      {
        warnings.Add($"Job with identifier '{runTask.ExternalIdentifier}' not found");
      }

      return result;
    }

    private XmlTaskResultBase InnerScheduleTask(ScheduleOperationTaskXml scheduleTask, List<string> warnings)
    {
      XmlTaskResultBase result = null;
      var job = jobService.GetByExternalId(scheduleTask.ExternalIdentifier);
      if (job is not null)
      {
        // The equipment is resolved by name; an unknown name throws from the helper and leaves
        // Process.
        jobService.Schedule(job.Id, GetEquipment(scheduleTask.Equipment).Id, scheduleTask.StartTime,
          scheduleTask.EndTime, DateTimeOffset.Now, userProvider.GetCurrentUserSid());
        result = Map<XmlTaskResultOperation>(jobService.GetByExternalId(scheduleTask.ExternalIdentifier));
      }
      else
        warnings.Add($"Job with identifier '{scheduleTask.ExternalIdentifier}' not found");

      return result;
    }

    /// <summary>
    /// Only jobService, mediaFileService and logger are checked for null here; the other services
    /// are stored as given.
    /// </summary>
    public ScheduleTaskHandler(
      IJobService jobService,
      IJobComponentService jobComponentService,
      IJobPoolService jobPoolService,
      XmlTaskResultSerializer resultSerializer,
      IMediaFileDataService mediaFileService,
      ICurrentUserProvider userProvider,
      IDateTimeOffsetProvider timeProvider,
      ILogger<ScheduleTaskHandler> logger)
      : base(resultSerializer)
    {
      this.jobService = jobService ?? throw new ArgumentNullException(nameof(jobService));
      this.jobComponentService = jobComponentService;
      this.jobPoolService = jobPoolService;
      this.mediaFileService =
        mediaFileService ?? throw new ArgumentNullException(nameof(mediaFileService));
      this.userProvider = userProvider;
      this.timeProvider = timeProvider;
      this.logger = logger ?? throw new ArgumentNullException(nameof(logger));
    }

    /// <summary>
    /// Runs one task. The timestamp and operator are read once and shared by every operation in it.
    /// Batch tasks gather warnings and keep going. Single create or add tasks throw the first
    /// warning when creation fails, and single patches throw when any warning appears. Task types
    /// with no case return null.
    /// </summary>
    public override XmlTaskResultBase Process(XmlTaskBase task)
    {
      try
      {
        var timeStamp = timeProvider.Now;
        var operatorSid = userProvider.GetCurrentUserSid();
        var warnings = new List<string>();

        switch (task)
        {
          case SetActiveScheduleTaskXml setActiveScheduleTask:
          {
            var ops = SetActiveSchedule((DateTimeOffset) setActiveScheduleTask.ScheduleStart,
              setActiveScheduleTask.Operations, ref warnings);
            return new XmlTaskResultOperationCollection
            {
              Operations = ops,
              Warnings = warnings.ToArray()
            };
          }
          case AddScheduleOperationsTaskXml addOperationsTask:
          {
            var resultOperations = new List<XmlTaskResultOperation>();

            // Count() enumerates the operations once to size each progress step before the loop
            // enumerates them again.
            var operationProgressValue = CalculateOperationPercentValue(addOperationsTask.Operations.Count());
            var currentProgress = (double)0;
            
            foreach (var operation in addOperationsTask.Operations)
            {
              // A failed creation adds a warning and skips state processing, but progress still
              // advances for that operation.
              var job = CreateOperation(operation, warnings);
              if (job is not null)
              {
                ProcessOperationState(job, operation, warnings, timeStamp, operatorSid);
                resultOperations.Add(Map<XmlTaskResultOperation>(job));
              }
              TickProgress(operationProgressValue, ref currentProgress);
            }
            
            jobService.NotifyJobsUpdateProgress(true, 100);

            var result = new XmlTaskResultOperationCollection
            {
              Operations = resultOperations.ToArray(),
              Warnings = warnings.ToArray()
            };

            jobService.NotifyJobsUpdateProgress(false, 0);
            return result;
          }
          case AddScheduledOperationTaskXml addOperationTask:
          {
            var operation = addOperationTask.Operation;

            // The warnings list is new for this task, so when creation fails its first entry is
            // the creation warning.
            var job = CreateOperation(operation, warnings) ??
                      throw new Exception(warnings[0]);
            ProcessOperationState(job, operation, warnings, timeStamp, operatorSid);
            return Map<XmlTaskResultOperation>(job);
          }
          case RemoveScheduleOperationsTaskXml removeOperationsTask:
          {
            RemoveOperationsFromSchedule(removeOperationsTask.Operations, warnings);
            var result = new XmlTaskResultRemoveOperations
            {
              Warnings = warnings.ToArray()
            };
            return result;
          }
          case CreateOperationTaskXml createOperationTask:
            return Map<XmlTaskResultOperation>(
              CreateOperation(createOperationTask.Operation, warnings) ?? throw new Exception(warnings[0]));
          // Each of these patch types, sent alone, goes through ApplyOperationPatch and must
          // finish without warnings.
          case ScheduleOperationTaskXml _:
          case UnscheduleOperationTaskXml _:
          case RunOperationTaskXml _:
          case CompleteOperationTaskXml _:
          case UpdateOperationDocumentsTaskXml _:
          case UpdateOperationTagsTaskXml _:
          case PushOperationToPoolTaskXml _:
          case RemoveOperationFromPoolTaskXml _:
          {
            var result = ApplyOperationPatch(task, out var patchWarnings);
            // Any warning, such as a job not found, is thrown and the result is dropped.
            if (patchWarnings.Any())
              throw new InvalidOperationException(patchWarnings.First());
            return result;
          }
          case PatchOperationsTaskXml patchOperationsTask:
          {
            // Patches are applied one by one. A failed lookup does not stop the rest, and only the
            // combined warnings are returned.
            foreach (var patch in patchOperationsTask.Patches)
            {
              ApplyOperationPatch(patch, out var tempWarnings);
              warnings.AddRange(tempWarnings);
            }

            var result = new XmlTaskResultPatchOperations
            {
              Warnings = warnings.ToArray()
            };
            return result;
          }
        }
      }
      finally
      {
        //Clear progress notification
        jobService.NotifyJobsUpdateProgress(false, 0);
      }

      // Reached only for a task type that none of the cases above match.
      return null;
    }
  }
}
