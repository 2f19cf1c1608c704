/*
 * Turns XML scheduling tasks into changes on jobs: it creates or updates jobs from operation
 * descriptions, moves them through scheduled, started and completed states, removes them, and
 * applies single-job patches such as schedule, run, complete, tags, documents and pool membership.
 * Process is the entry point and dispatches on the concrete task type. On the creation path,
 * CreateOperation either updates the job matched by external identifier or builds a new one and
 * syncs its links, components and tags; ProcessOperationState then drives its status. Most
 * per-operation failures are caught and appended as text to one shared warnings list instead of
 * being thrown. Progress is published through jobService.NotifyJobsUpdateProgress and is reset to
 * inactive when Process ends.
 */
using DORSANEX.Core.ImportExport;
using DORSANEX.Core.Services;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Lanlafen.Core;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;
using Lanlafen.Orm.Services;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Security;
using ProductionType = Lanlafen.DORSANEX.Host.Contracts.ProductionType;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public partial class ScheduleTaskHandler : XmlTaskHandlerBase
    {
        private readonly IJobService jobService;
        private readonly IJobComponentService jobComponentService;
        private readonly IJobPoolService jobPoolService;
        private readonly IMediaFileDataService mediaFileService;
        private readonly IDateTimeOffsetProvider timeProvider;
        private readonly ILogger<ScheduleTaskHandler> logger;

        /// <summary>
        /// Status groups checked with In(): stopStatuses and clearStatuses are used only by
        /// RegressOperationStateFor; processStatuses is also used by UpdateOperationParams to
        /// refuse edits to a Started job.
        /// </summary>
        private JobStatus[] stopStatuses = new JobStatus[] { JobStatus.Completed };
        private JobStatus[] processStatuses = new JobStatus[] { JobStatus.Started };
        private JobStatus[] clearStatuses = new JobStatus[] { JobStatus.NotStarted, JobStatus.Scheduled };

        public ScheduleTaskHandler(
            IJobService jobService,
            IJobComponentService jobComponentService,
            IJobPoolService jobPoolService,
            XmlTaskResultSerializer resultSerializer,
            IMediaFileDataService mediaFileService,
            IDateTimeOffsetProvider timeProvider,
            ILogger<ScheduleTaskHandler> logger)
            : base(resultSerializer)
        {
            // Only jobService, mediaFileService and logger are checked here. A null
            // jobComponentService, jobPoolService or timeProvider is stored as given and shows up
            // only when a method that uses it runs.
            this.jobService = jobService ?? throw new ArgumentNullException(nameof(jobService));
            this.jobComponentService = jobComponentService;
            this.jobPoolService = jobPoolService;
            this.mediaFileService = mediaFileService ?? throw new ArgumentNullException(nameof(mediaFileService));
            this.timeProvider = timeProvider;
            this.logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        /// <summary>
        /// Returns the percent share of one item so that a series of ticks adds up to 100. For
        /// example, 4 operations give 25 per tick. A count of 0 or less is treated as 1, which
        /// gives 100 and avoids dividing by zero.
        /// </summary>
        double CalculateOperationPercentValue(int operationCount)
        {
            return 100d / (operationCount > 0 ? operationCount : 1);
        }

        /// <summary>
        /// Returns the job for one operation, or null. Any exception is caught, and when the list
        /// is given it is recorded as a warning with the operation identifier and stack trace.
        /// Callers rely on that warning being present whenever the result is null.
        /// </summary>
        private Job CreateOperation(OperationXml operation, List<string> warnings)
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(operation.Identifier))
                {
                    // SingleOrDefault throws if two jobs share this external identifier. The catch
                    // below turns that into a warning and a null result.
                    var existsOperation = Query.All<Job>().SingleOrDefault(j => j.ExternalIdentifier == operation.Identifier);
                    if (existsOperation != null)
                    {
                        // Warnings from updating an existing job go into the caller's list, so a
                        // refused or failed update is reported alongside the returned job.
                        var warnings_ = warnings ?? new List<string>();
                        // An existing job is updated in place and returned as is. None of the
                        // creation steps below run for it, and UpdateOperationParams catches its
                        // own failures, so the job is still returned even when the update was
                        // refused.
                        UpdateOperationParams(existsOperation, operation, warnings_);
                        return existsOperation;
                    }
                }

                // A null stage reference gives a null id. A lookup failure throws into the catch
                // below, so no job is created.
                long? technologyStageId = GetTechnologyStageId(operation.TechnologyStage);

                JobModificationRequest operanData = new JobModificationRequest()
                {
                    ExternalIdentifier = string.IsNullOrWhiteSpace(operation.Identifier) ? Guid.NewGuid().ToString() : operation.Identifier,
                    TechnologyStageId = technologyStageId
                };

                switch (operation)
                {
                    case MaintenanceOperationXml maintenanceOperationXml:
                        // The TryParse result is not checked; if parsing fails, type keeps the
                        // default value of MaintenanceType.
                        Enum.TryParse(maintenanceOperationXml.Type.ToString(), out MaintenanceType type);

                        operanData.ProductionType = ProductionType.Maintenance;
                        operanData.MaintenanceJobData = new MaintenanceJobRequestData
                        {
                            Cause = maintenanceOperationXml.Reason,
                            Type = type
                        };
                        break;
                    case ProductionOperationXml productionOperationXml:
                        long? productVersionId = GetProductVersionId(productionOperationXml.ProductVersion);

                        operanData.ProductionType = productionOperationXml.ProductionType;
                        operanData.Name = productionOperationXml.Order;
                        operanData.ProductionJobData = new ProductionJobRequestData
                        {
                            ProductVersionId = productVersionId,
                            Quantity = productionOperationXml.ScheduledQuantity,
                            Lot = productionOperationXml.BatchNumber
                        };
                        break;
                    // Any other operation subtype leaves ProductionType and the type-specific data
                    // unset and passes the request on as it is.
                    default:
                        break;
                }

                // A null result from the job service is the signal that the request could not be
                // handled. It is thrown as NotSupportedException below and, like every other error
                // here, ends up as a warning.
                var job = jobService.Create(operanData);

                if (job is null)
                {
                    throw new NotSupportedException("Operations with type '" + operation.GetType().Name + "' is not supported");
                }

                // These steps run after Create because they work on the persisted job.
                // UpdateComponents in particular uses job.Id to read and create reserves.
                UpdateFilesAndLinks(job, operation);
                UpdateComponents(job, operation);
                UpdateTags(job, operation.Tags);

                job.Description = operation.Description;
                job.Comment = operation.Comment;

                return job;
            }
            catch (Exception e)
            {
                warnings?.Add($"Operation '{operation.Identifier}' can't be created. Error: {e.Message}; Stack trace: {e.StackTrace}");
            }
            return null;
        }

        /// <summary>
        /// Syncs the job's tags with the XML collection by tag name. Tags present in the XML are
        /// created or overwritten. Only the Put update method also deletes tags missing from the
        /// XML; any other method leaves them. A null collection throws here.
        /// </summary>
        private void UpdateTags(Job result, TagCollectionXml tagCollection)
        {
            var tags = tagCollection.InnerList;
            var updateMethod = tagCollection.UpdateMethod;

            // ToDictionary throws on a duplicate tag name, either on the job or in the XML. The
            // exception propagates to the caller's catch.
            var originalTags = result.Tags.ToDictionary(
                t => t.Name,
                t => t
            );

            var sourceTags = tags.ToDictionary(
                t => t.Name,
                t => t
            );

            // A blank icon or color in the XML falls back to "fa fa-check" and "black". An
            // existing tag therefore loses its previous icon when the XML omits one.
            Action<JobTag, TagXml> doUpdate = (target, source) =>
            {
                target.Name = source.Name;
                target.Text = source.Text;
                target.Icon = string.IsNullOrWhiteSpace(source.Icon) ? "fa fa-check" : source.Icon;
                target.Color = string.IsNullOrWhiteSpace(source.Color) ? "black" : source.Color;
            };

            foreach (string key in sourceTags.Keys)
            {
                if (!originalTags.TryGetValue(key, out JobTag jt))
                {
                    // An unknown name gets a new JobTag whose Owner is the job. No separate add
                    // call is made here.
                    jt = new JobTag
                    {
                        Owner = result,
                    };
                }
                TagXml st = sourceTags[key];

                doUpdate(jt, st);
            }

            if (updateMethod == ObjectUpdateMethod.Put)
            {
                // With Put, a job holding tags A, B and C and an XML list of A and D ends with A
                // updated, D created, and B and C removed.
                var tagsForRemove = originalTags
                    .Where(t => !sourceTags.ContainsKey(t.Key))
                    .Select(t => t.Value)
                    .ToArray();

                Session.Current.Remove(tagsForRemove);
            }
        }

        /// <summary>
        /// Reconciles component reservations for production operations only; every other operation
        /// type is left untouched. Reserves are matched by the triple product code, version number
        /// and batch. Those missing from the XML are removed, matched ones are set to the XML
        /// quantity, and new ones are created, in that order.
        /// </summary>
        private void UpdateComponents(Job operation, OperationXml source)
        {
            if (source is ProductionOperationXml productionOperationXml)
            {
                // Reads the job's current reserves and joins each to its ProductVersion to get the
                // product code and version number. Each key keeps the first reserve of its group,
                // so its Id is the one later removed or updated.
                var originalReserves = jobComponentService.GetReserved(operation.Id)
                     .Join(
                        Query.All<ProductVersion>(),
                        r => r.ComponentId,
                        pv => pv.Id,
                        (r, pv) => new
                        {
                            r.Id,
                            r.ComponentId,
                            ProductCode = pv.Product.Code,
                            pv.VersionNumber,
                            r.Batch,
                            r.Quantity
                        }
                     )
                     .GroupBy(r => new { r.ProductCode, r.VersionNumber, r.Batch })
                     .ToDictionary(
                         gr => gr.Key,
                         gr => gr.FirstOrDefault()
                     );

                // XML entries are keyed with the batch trimmed, and quantities sharing a key are
                // summed. For example, two entries for the same product and version with batches
                // "L1 " and "L1" and quantities 2 and 3 become one key with 5.
                var sourceReserves = productionOperationXml.ReservedComponents
                    .GroupBy(r => new { ProductCode = r.Component.ProductCode, VersionNumber = r.Component.VersionNumber, Batch = r.Batch.Trim() })
                    .ToDictionary(
                        gr => gr.Key,
                        gr => gr.Select(r => r.Quantity).DefaultIfEmpty(0m).Sum()
                    );

                long[] removeComponentIds = originalReserves
                        .Where(r => !sourceReserves.ContainsKey(r.Key))
                        .Select(r => r.Value.Id)
                        .ToArray();

                var updateComponentIds = originalReserves
                    .Where(r => sourceReserves.ContainsKey(r.Key))
                    .ToDictionary(
                        ss => ss.Key,
                        ss => ss.Value
                    );

                var addComponentIds = sourceReserves
                    .Where(r => !originalReserves.ContainsKey(r.Key))
                    .ToDictionary(
                        ss => ss.Key,
                        ss => ss.Value
                    );

                // Удаляем зарезервированные сборочные единицы, которые исчезли из данных
                jobComponentService.RemoveReserve(removeComponentIds);

                // Обновляем существующие резервирования
                foreach (var reserve in updateComponentIds)
                {
                    // The reserve is set to the summed XML quantity, not increased by it.
                    var value = sourceReserves[reserve.Key];
                    jobComponentService.UpdateReserve(reserve.Value.Id, value);
                }

                // Добавляем новые резервы
                foreach (var c in addComponentIds)
                {
                    // New reserves are created from the key fields, so the trimmed batch is what
                    // gets stored.
                    jobComponentService.CreateReserve(operation.Id, c.Key.ProductCode, c.Key.VersionNumber, c.Key.Batch, c.Value);
                }
            }
        }

        /// <summary>
        /// Runs the file sync, then the link sync. A null DocumentLinks collection counts as empty,
        /// and because UpdateLinks defaults to Put, every existing link on the job is then removed.
        /// </summary>
        private void UpdateFilesAndLinks(Job operation, OperationXml source)
        {
            UpdateFiles(operation, source);
            UpdateLinks(operation, (source.DocumentLinks ?? new DocumentLinkCollectionXml()).InnerList);
        }

        /// <summary>
        /// Reconciles document links keyed by "[" + type name + "] " + link. Duplicates on either
        /// side collapse to the first one. With Put, links whose key is absent from the source are
        /// removed. Links only in the source are added, and links with matching keys are left
        /// unchanged.
        /// </summary>
        private void UpdateLinks(Job operation, DocumentLinkXml[] source, ObjectUpdateMethod updateMethod = ObjectUpdateMethod.Put)
        {
            // The key includes the document type, so the same link under two types counts as two
            // distinct links.
            var originalLinks = operation.DocumentLinks.AsEnumerable().GroupBy(dl => "[" + dl.DocumentType.GetName() + "] " + dl.Link).ToDictionary(dl => dl.Key, dl => dl.First());
            var sourceLinks = source.GroupBy(dl => "[" + dl.Type.GetName() + "] " + dl.Link).ToDictionary(dl => dl.Key, dl => dl.First());

            if (updateMethod == ObjectUpdateMethod.Put)
            {
                var operLinksForDelete = originalLinks
                    .Where(d => !sourceLinks.ContainsKey(d.Key))
                    .ToArray();

                Session.Current.Remove(operLinksForDelete.Select(l => l.Value));
            }

            var linksForAdd = sourceLinks
                .Where(l => !originalLinks.ContainsKey(l.Key))
                .Select(l => l.Value)
                .ToArray();

            foreach (var link in linksForAdd)
            {
                // The new link is created only through its constructor, which receives the job;
                // the instance is not kept here.
                _ = new JobDocumentLink(operation, link.Type, link.Link);
            }
        }

        /// <summary>
        /// Decides whether an existing job must step back before a new status from the XML is
        /// applied. It returns without action when the transition is allowed, the job is Completed,
        /// or a Started job is given NotStarted or Scheduled. Otherwise it unschedules a Scheduled
        /// job so it can be scheduled again. Errors become warnings.
        /// </summary>
        private void RegressOperationStateFor(Job job, OperationXml operationXml, List<string> warnings, DateTimeOffset timeStamp, User currentOperator)
        {
            try
            {
                // Looks up the allowed targets for the job's status pair and checks the XML status
                // paired with SecondaryJobStatus.None. A null entry counts as not allowed, because
                // "?." and "== true" map null to false.
                if (Job.AllowedStatusTransitions[(job.Status, job.SecondaryStatus)]?.Contains((operationXml.Status, SecondaryJobStatus.None)) == true)
                {//Transition to the new status is allowed, no need to regress
                    return;
                }
                if (job.Status.In(stopStatuses))
                {//Completed operation is not regressed
                    return;
                }
                if (job.Status.In(processStatuses) && operationXml.Status.In(clearStatuses))
                {//Job in process and new status is a clear one, do not regress job
                    return;
                }
                // Only NotStarted and Scheduled targets can trigger an unschedule. Any other XML
                // status reaching this point causes no change.
                switch (operationXml.Status)
                {
                    case JobStatus.NotStarted:
                        if (job.Status == JobStatus.Scheduled)
                        {
                            jobService.Unschedule(job.Id, timeStamp, currentOperator);
                        }
                        break;
                    case JobStatus.Scheduled:
                        if (job.Status == JobStatus.Scheduled)
                        {//Do not perfom operation on does not changed jobs
                            // A Scheduled job with the same planned start, planned end and
                            // equipment name is left as is. A change to any of the three
                            // unschedules it. A job with no equipment makes this line throw, and
                            // the catch turns that into a warning.
                            if ((job.PlannedStart == operationXml.ScheduledStartTime)
                                && (job.PlannedEnd == operationXml.ScheduledEndTime)
                                && (job.Equipment.Name == operationXml.Equipment.EquipmentName))
                            {
                                return;
                            }
                            jobService.Unschedule(job.Id, timeStamp, currentOperator);
                        }
                        break;
                }
            }
            catch (Exception e)
            {
                warnings?.Add($"Operation '{job.ExternalIdentifier}' can't be regressed. Error: {e.Message}; Stack trace: {e.StackTrace}");
            }
        }

        /// <summary>
        /// Moves a job to the XML status by calling the job service in order: Schedule, then Start,
        /// then Complete, skipping calls whose target state already holds. NotStarted does nothing.
        /// Any exception, including a missing actual time or equipment, is recorded as a warning,
        /// and later steps for that job are skipped.
        /// </summary>
        private void ProcessOperationState(Job job, OperationXml operation, List<string> warnings, DateTimeOffset timeStamp, User currentOperator)
        {
            try
            {
                if (operation.Status == JobStatus.NotStarted)
                {
                    return;
                }
                // A null equipment element yields null. Any case that then needs to schedule fails
                // on equipment.Id, and the catch turns that into a warning.
                Equipment equipment = GetEquipment(operation.Equipment);
                // Missing planned times fall back to DateTimeOffset.Now, not to timeProvider, so
                // the job is planned as a zero-length slot at the current moment.
                DateTimeOffset scheduledStart = operation.ScheduledStartTime ?? DateTimeOffset.Now;
                DateTimeOffset scheduledEnd = operation.ScheduledEndTime ?? DateTimeOffset.Now;
                switch (operation.Status)
                {
                    case JobStatus.Scheduled:
                        // Schedule is skipped only when equipment name, planned start, planned end
                        // and status all already match. For example, a Scheduled job on the same
                        // equipment with equal times makes no call.
                        if ((job.Equipment?.Name != equipment?.Name) || (job.PlannedStart != scheduledStart) || (job.PlannedEnd != scheduledEnd) || job.Status != JobStatus.Scheduled)
                        {
                            jobService.Schedule(job.Id, equipment.Id, scheduledStart, scheduledEnd, timeStamp, currentOperator);
                        }
                        break;
                    case JobStatus.Started:
                        if ((job.Equipment?.Name != equipment?.Name) || (job.PlannedStart != scheduledStart) || (job.PlannedEnd != scheduledEnd) || job.Status != JobStatus.Scheduled)
                        {
                            jobService.Schedule(job.Id, equipment.Id, scheduledStart, scheduledEnd, timeStamp, currentOperator);
                        }
                        // ActualStartTime.Value throws when the XML has no actual start; the catch
                        // records this as a warning. Start is called when the recorded start
                        // differs or the job is not yet Started.
                        if (job.ActualStart != operation.ActualStartTime.Value || job.Status != JobStatus.Started)
                        {
                            jobService.Start(job.Id, operation.ActualStartTime.Value, currentOperator, currentOperator);
                        }
                        break;
                    case JobStatus.Completed:
                        if ((job.Equipment?.Name != equipment?.Name) || (job.PlannedStart != scheduledStart) || (job.PlannedEnd != scheduledEnd) || job.Status != JobStatus.Scheduled)
                        {
                            jobService.Schedule(job.Id, equipment.Id, scheduledStart, scheduledEnd, timeStamp, currentOperator);
                        }

                        if (job.ActualStart != operation.ActualStartTime.Value || job.Status != JobStatus.Started)
                        {
                            jobService.Start(job.Id, operation.ActualStartTime.Value, currentOperator, currentOperator);
                        }
                        // Complete is called each time a Completed operation is processed, and it
                        // requires ActualEndTime.
                        jobService.Complete(job.Id, operation.ActualEndTime.Value, currentOperator);
                        break;
                }
            }
            catch (Exception e)
            {
                warnings?.Add($"Operation '{operation.Identifier}' can't be processed. Error: {e.Message}; Stack trace: {e.StackTrace}");
            }
        }

        /// <summary>
        /// Maps the XML equipment reference to the entity by name through XmlTaskHelper. A null
        /// reference returns null.
        /// </summary>
        private Equipment GetEquipment(EquipmentXml equipment)
        {
            if (equipment is null)
            {
                return null;
            }
            return XmlTaskHelper.GetEquipmentOrThrow(equipment.EquipmentName);
        }

        /// <summary>
        /// Resolves the product version by product code and version number and returns its Id. A
        /// null reference returns null.
        /// </summary>
        private long? GetProductVersionId(ProductVersionIdentXml version)
        {
            if (version is null)
            {
                return null;
            }

            return XmlTaskHelper.GetProductVersionOrThrow(version.ProductCode, version.VersionNumber).Id;
        }

        /// <summary>
        /// Resolves the technology stage through XmlTaskHelper and returns its Id. A null reference
        /// returns null.
        /// </summary>
        private long? GetTechnologyStageId(TechnologyStageIdentXml stageIdent)
        {
            if (stageIdent is null)
            {
                return null;
            }

            return XmlTaskHelper.GetTechnologyStageOrThrow(stageIdent).Id;
        }

        /// <summary>
        /// Reports whether the stored media files differ from the XML file names. It compares the
        /// counts first, then the sorted names joined with "; " and upper-cased. For example,
        /// stored "b.PDF" and "a.pdf" against XML "A.PDF" and "B.pdf" both give "A.PDF; B.PDF", so
        /// the result is false. A null XML list counts as empty.
        /// </summary>
        private bool IsMediaFilesNeedUpdate(MediaFile[] mediaFiles, string[] xmlMediaFiles)
        {
            if (xmlMediaFiles is null)
            {
                xmlMediaFiles = Array.Empty<string>();
            }

            if (mediaFiles.Length != xmlMediaFiles.Length)
            {
                return true;
            }

            var fileNames = string.Join("; ", mediaFiles.Select(f => f.Storage.FileName)
                .OrderBy(n => n)).ToUpperInvariant();

            var xmlFileNames = string.Join("; ", xmlMediaFiles.OrderBy(n => n)).ToUpperInvariant();

            if (fileNames != xmlFileNames)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Adds one step to the running total held by the caller and publishes it rounded to a
        /// whole percent. For example, with a step of 33.33, the second tick sends 67.
        /// </summary>
        private void TickProgress(double step, ref double currentValue)
        {
            currentValue += step;
            jobService.NotifyJobsUpdateProgress(true, (int)Math.Round(currentValue, 0));
        }

        /// <summary>
        /// Removes scheduled operations by external identifier. Prepared jobs are hidden as
        /// postponed, and all others except Archived ones are soft-removed. Each identifier counts
        /// for two half-steps of progress, and the bar always ends at 100 and is then switched off.
        /// Removal errors become warnings, so warnings must not be null.
        /// </summary>
        private void RemoveOperationsFromSchedule(string[] operationsIDs, List<string> warnings)
        {
            var now = timeProvider.Now;
            var currentOperator = Session.Current.GetCurrentUser();

            // Empty identifiers and duplicates are dropped first, so the progress step is based on
            // the distinct count.
            operationsIDs =
                operationsIDs
                .Where(s => !string.IsNullOrEmpty(s))
                .Distinct()
                .ToArray();

            double currentProgress = 0;
            double operationProgressValue = 0;

            operationProgressValue = CalculateOperationPercentValue(operationsIDs.Length) / 2; //В данном методе обработка одной операции состоит из двух этапов: удаление связей и удаление самой операции
            jobService.NotifyJobsUpdateProgress(true, (int)Math.Round(currentProgress, 0));

            // While the two queries below run, every entity materialized in the session advances
            // the progress by one half-step. For example, with 4 identifiers each materialized job
            // adds 12.5.
            void increaseProgress(object s, EntityEventArgs e)
            {
                TickProgress(operationProgressValue, ref currentProgress);
            };
            Session.Current.Events.EntityMaterialized += increaseProgress;

            var operations = Query.All<Job>()
                .Where(j => operationsIDs.Contains(j.ExternalIdentifier))
                .Where(x => x.SecondaryStatus != SecondaryJobStatus.Prepared && x.SecondaryStatus != SecondaryJobStatus.Archived)
                .ToArray();

            // First hide not archived posponed operations (see lock logic with InProcess statuses before settings change)
            var preparedOperations = Query.All<Job>()
                .Where(j => operationsIDs.Contains(j.ExternalIdentifier))
                .Where(x => x.SecondaryStatus == SecondaryJobStatus.Prepared)
                .ToArray();

            // The handler is detached right after the queries, so entities loaded during removal
            // do not move the bar.
            Session.Current.Events.EntityMaterialized -= increaseProgress;
            try
            {
                preparedOperations
                    .ForEach(x =>
                    {
                        // Each hide call reads the time and user again instead of using the values
                        // captured at the start of the method.
                        jobService.HidePostponed(x.Id, timeProvider.Now, Session.Current.GetCurrentUser());
                    });

                // SoftRemove returns exceptions rather than throwing them. Each is turned into a
                // warning, and a JobRemoveException also names the job id.
                var exceptions = jobService.SoftRemove(operations, currentOperator, now);
                warnings.AddRange(exceptions.Select(ex =>
                {
                    if (ex is JobRemoveException jre)
                    {
                        return $"Operation '{jre.JobId}' can't be removed. Error: {ex.Message}; Stack trace: {ex.StackTrace}";
                    }
                    return "Operation can't be removed. Error: " + ex.Message + "; Stack trace: " + ex.StackTrace;
                }
                ));
            }
            catch (Exception e)
            {
                warnings.Add("Something went wrong while operations removing. Error: " + e.Message + "; Stack trace: " + e.StackTrace);
            }

            // Adds one further half-step for each removed job, which covers the second stage of
            // each operation. The bar is then forced to 100 and switched off, whatever total the
            // ticks reached.
            TickProgress(operationProgressValue * operations.Length, ref currentProgress); // Устанавливаем прогресс на момент конца удаления данных
            jobService.NotifyJobsUpdateProgress(true, 100);
            jobService.NotifyJobsUpdateProgress(false, 0);
        }

        /// <summary>
        /// Applies XML parameters to an existing job. Started jobs are refused with a warning and a
        /// log entry. The XML subtype must match the job subtype, otherwise it warns and returns.
        /// Type-specific fields are set first, then the shared steps (links, components, tags,
        /// description, comment). Exceptions become warnings with the job's external identifier.
        /// </summary>
        private void UpdateOperationParams(Job operation, OperationXml source, List<string> warnings)
        {
            try
            {
                if (operation.Status.In(processStatuses))
                {//Check for prohibited modification
                    var prohibitedModificationMessage = "Parameters of operation in process status '" + operation.Status.GetName() + "' can't be modified";
                    warnings?.Add(prohibitedModificationMessage);
                    logger.LogWarning(prohibitedModificationMessage);
                    return;
                }
                switch (source)
                {
                    case ProductionOperationXml productionOperationXml:
                        if (!(operation is ProductionJob productionJob))
                        {
                            warnings.Add("Operation must be a poduction");
                            return;
                        }
                        // When a technology stage is given, the product version is taken from that
                        // stage's technology, and any product version in the XML is ignored.
                        // Without a stage, the XML product version is used. Without either, both
                        // are passed as null.
                        if (productionOperationXml.TechnologyStage is not null)
                        {
                            TechnologyStage stage = XmlTaskHelper.GetTechnologyStageOrThrow(productionOperationXml.TechnologyStage);
                            ProductVersion techProductVersion = stage.TechnologyVersion.Technology.ProductVersion;

                            productionJob.Update(
                                productionOperationXml.ProductionType,
                                productionOperationXml.Order,
                                productionOperationXml.BatchNumber,
                                techProductVersion,
                                stage,
                                productionOperationXml.ScheduledQuantity,
                                productionOperationXml.Comment
                            );
                        }
                        else if (productionOperationXml.ProductVersion is not null)
                        {
                            ProductVersion productVersion = XmlTaskHelper.GetProductVersionOrThrow(productionOperationXml.ProductVersion.ProductCode, productionOperationXml.ProductVersion.VersionNumber);
                            productionJob.Update(
                                productionOperationXml.ProductionType,
                                productionOperationXml.Order,
                                productionOperationXml.BatchNumber,
                                productVersion,
                                null,
                                productionOperationXml.ScheduledQuantity,
                                productionOperationXml.Comment
                            );
                        }
                        else
                        {
                            productionJob.Update(
                                productionOperationXml.ProductionType,
                                productionOperationXml.Order,
                                productionOperationXml.BatchNumber,
                                null,
                                null,
                                productionOperationXml.ScheduledQuantity,
                                productionOperationXml.Comment
                            );
                        }
                        break;
                    case MaintenanceOperationXml maintenanceOperationXml:
                        if (!(operation is MaintenanceJob maintenanceJob))
                        {
                            warnings.Add("Operation must be a maintenance");
                            return;
                        }
                        // Enum.Parse throws on an unmatched value, which ends the update through
                        // the catch below. This differs from the creation path, which ignores a
                        // failed parse.
                        MaintenanceType type = (MaintenanceType)Enum.Parse(typeof(MaintenanceType), maintenanceOperationXml.Type.ToString());

                        // A name is set only when the job has none, so an existing maintenance
                        // name is kept.
                        maintenanceJob.Name ??= "Maintenance";
                        maintenanceJob.Type = type;
                        maintenanceJob.Cause = maintenanceOperationXml.Reason;
                        break;
                    default:
                        break;
                }
                UpdateFilesAndLinks(operation, source);
                UpdateComponents(operation, source);
                UpdateTags(operation, source.Tags);
                operation.Description = source.Description;
                operation.Comment = source.Comment;
            }
            catch (Exception e)
            {
                warnings?.Add($"Operation '{operation.ExternalIdentifier}' can't be updated. Error: {e.Message}; Stack trace: {e.StackTrace}");
            }
        }

        /// <summary>
        /// Routes one patch task to its handler and hands back the warnings it produced. A handler
        /// that cannot find its job returns null and adds a warning. An unsupported task type
        /// throws NotSupportedException instead of adding a warning.
        /// </summary>
        private XmlTaskResultBase ApplyOperationPatch(XmlTaskBase patch, out IEnumerable<string> warnings)
        {
            var innerWarnings = new List<string>();
            XmlTaskResultBase result = null;

            switch (patch)
            {
                case ScheduleOperationTaskXml scheduleTask:
                    result = InnerScheduleTask(scheduleTask, innerWarnings);
                    break;
                case RunOperationTaskXml runTask:
                    result = InnerRunTask(runTask, innerWarnings);
                    break;
                case CompleteOperationTaskXml completeTask:
                    result = InnerCompleteTask(completeTask, innerWarnings);
                    break;
                case UpdateOperationDocumentsTaskXml documentsTask:
                    result = InnerUpdateDocumentsTask(documentsTask, innerWarnings);
                    break;
                case UpdateOperationTagsTaskXml tagsTask:
                    result = InnerUpdateTagsTask(tagsTask, innerWarnings);
                    break;
                case UnscheduleOperationTaskXml unscheduleTask:
                    result = InnerUnscheduleTask(unscheduleTask, innerWarnings);
                    break;
                case PushOperationToPoolTaskXml task:
                    result = InnerPushToPoolTask(task, innerWarnings);
                    break;
                case RemoveOperationFromPoolTaskXml task:
                    result = InnerRemoveJobFromPoolTask(task, innerWarnings);
                    break;
                default:
                    throw new NotSupportedException("Task type '" + patch.GetType().Name + "' isn't patchType");
            }
            warnings = innerWarnings;
            return result;
        }

        /// <summary>
        /// Unschedules the job found by external identifier, using DateTimeOffset.Now and the
        /// session user. It maps the instance loaded before the change, while the run, complete and
        /// schedule handlers re-read the job after the change.
        /// </summary>
        private XmlTaskResultBase InnerUnscheduleTask(UnscheduleOperationTaskXml unscheduleTask, List<string> warnings)
        {
            XmlTaskResultBase result = null;
            var job = jobService.GetByExternalId(unscheduleTask.ExternalIdentifier);
            if (job is not null)
            {
                jobService.Unschedule(
                    job.Id,
                    DateTimeOffset.Now,
                    Session.Current.GetCurrentUser()
                );
                result = Map<XmlTaskResultOperation>(job);
            }
            else
            {
                warnings.Add("Job with identifier '" + unscheduleTask.ExternalIdentifier + "' not found");
            }
            return result;
        }

        /// <summary>
        /// Both lookups run before either check, so a missing job and a missing pool each add their
        /// own warning. The pool is the first one whose name matches exactly. The job is
        /// unscheduled before it is added to the pool with the task's order and time window.
        /// </summary>
        private XmlTaskResultBase InnerPushToPoolTask(PushOperationToPoolTaskXml task, List<string> warnings)
        {
            XmlTaskResultBase result = null;
            var job = jobService.GetByExternalId(task.ExternalIdentifier);
            var pool = jobPoolService.GetJobPools().FirstOrDefault(p => p.Name == task.JobPoolName);

            if (job is null)
            {
                warnings.Add("Job with identifier '" + task.ExternalIdentifier + "' not found");
            }
            if (pool is null)
            {
                warnings.Add("Job pool with name '" + task.JobPoolName + "' not found");
            }
            if (job is not null && pool is not null)
            {
                jobService.Unschedule(
                    job.Id,
                    DateTimeOffset.Now,
                    Session.Current.GetCurrentUser()
                );
                jobPoolService.AddJobToPool(pool.Id, job.Id, task.Order, task.EarlestStartTime, task.LatestEndTime);
                result = new XmlTaskEmptyResult();
            }
            return result;
        }

        /// <summary>
        /// A missing job adds a warning and returns null. Otherwise the job id is passed to
        /// RemoveJobsFromPools and an empty result is returned.
        /// </summary>
        private XmlTaskResultBase InnerRemoveJobFromPoolTask(RemoveOperationFromPoolTaskXml task, List<string> warnings)
        {
            XmlTaskResultBase result = null;
            var job = jobService.GetByExternalId(task.ExternalIdentifier);

            if (job is null)
            {
                warnings.Add("Job with identifier '" + task.ExternalIdentifier + "' not found");
                return result;
            }

            jobPoolService.RemoveJobsFromPools(job.Id);
            result = new XmlTaskEmptyResult();

            return result;
        }

        /// <summary>
        /// Uses the update method carried by the tag collection, so an update that is not Put only
        /// adds or overwrites tags.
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
            {
                warnings.Add("Job with identifier '" + tagsTask.ExternalIdentifier + "' not found");
            }
            return result;
        }

        /// <summary>
        /// Passes the collection's own update method to UpdateLinks, whereas the create and update
        /// paths always use the default Put.
        /// </summary>
        private XmlTaskResultBase InnerUpdateDocumentsTask(UpdateOperationDocumentsTaskXml documentsTask, List<string> warnings)
        {
            XmlTaskResultBase result = null;
            var job = jobService.GetByExternalId(documentsTask.ExternalIdentifier);

            if (job is not null)
            {
                UpdateLinks(job, documentsTask.DocumentLinks.InnerList, documentsTask.DocumentLinks.UpdateMethod);
                result = new XmlTaskEmptyResult();
            }
            else
            {
                warnings.Add("Job with identifier '" + documentsTask.ExternalIdentifier + "' not found");
            }
            return result;
        }

        /// <summary>
        /// The session user is passed both as the authorising user and as the completing user. The
        /// result is mapped from the job read again after completion.
        /// </summary>
        private XmlTaskResultBase InnerCompleteTask(CompleteOperationTaskXml completeTask, List<string> warnings)
        {
            XmlTaskResultBase result = null;
            var job = jobService.GetByExternalId(completeTask.ExternalIdentifier);

            if (job is not null)
            {
                var user = Session.Current.GetCurrentUser();

                jobService.Complete(
                    job.Id,
                    completeTask.EndTime,
                    authUser: user,
                    complete: user
                );

                result = Map<XmlTaskResultOperation>(jobService.GetByExternalId(completeTask.ExternalIdentifier));
            }
            else
            {
                warnings.Add("Job with identifier '" + completeTask.ExternalIdentifier + "' not found");
            }
            return result;
        }

        private XmlTaskResultBase InnerRunTask(RunOperationTaskXml runTask, List<string> warnings)
        {
            XmlTaskResultBase result = null;
            var job = jobService.GetByExternalId(runTask.ExternalIdentifier);

            if (job is not null)
            {
                jobService.Start(
                    job.Id,
                    runTask.StartTime,
                    Session.Current.GetCurrentUser(),
                    Session.Current.GetCurrentUser()
                );
                result = Map<XmlTaskResultOperation>(jobService.GetByExternalId(runTask.ExternalIdentifier));
            }
            else
            {
                warnings.Add("Job with identifier '" + runTask.ExternalIdentifier + "' not found");
            }
            return result;
        }

        /// <summary>
        /// A missing equipment element gives null from GetEquipment, and .Id then throws. This
        /// handler has no catch, so the exception reaches the caller of Process.
        /// </summary>
        private XmlTaskResultBase InnerScheduleTask(ScheduleOperationTaskXml scheduleTask, List<string> warnings)
        {
            XmlTaskResultBase result = null;
            var job = jobService.GetByExternalId(scheduleTask.ExternalIdentifier);

            if (job is not null)
            {
                jobService.Schedule(
                    job.Id,
                    GetEquipment(scheduleTask.Equipment).Id,
                    scheduleTask.StartTime,
                    scheduleTask.EndTime,
                    DateTimeOffset.Now,
                    Session.Current.GetCurrentUser()
                );
                result = Map<XmlTaskResultOperation>(jobService.GetByExternalId(scheduleTask.ExternalIdentifier));
            }
            else
            {
                warnings.Add("Job with identifier '" + scheduleTask.ExternalIdentifier + "' not found");
            }
            return result;
        }

        /// <summary>
        /// Dispatches on the task type and returns its result. A type matching no case returns
        /// null. The finally block always switches progress off, even when a case throws.
        /// </summary>
        public override XmlTaskResultBase Process(XmlTaskBase task)
        {
            try
            {
                var now = timeProvider.Now;
                var currentUser = Session.Current.GetCurrentUser();
                XmlTaskResultBase result = null;
                var warnings = new List<string>();

                switch (task)
                {
                    case SetActiveScheduleTaskXml setActiveSchedule:
                        // The warnings list is passed by ref, so the method may replace the list
                        // whose contents are returned.
                        var operations = SetActiveSchedule(setActiveSchedule.ScheduleStart, setActiveSchedule.Operations, ref warnings);
                        result = new XmlTaskResultOperationCollection() { Operations = operations, Warnings = warnings.ToArray() };
                        break;
                    case AddScheduleOperationsTaskXml createTask:
                        var operationResults = new List<XmlTaskResultOperation>();
                        double stepValue = CalculateOperationPercentValue(createTask.Operations.Count());
                        double currentProgress = 0;

                        // A failed creation adds a warning and is left out of the results. The
                        // progress still ticks, so the bar reaches about 100 after the last
                        // operation whatever the outcome.
                        foreach (OperationXml operation in createTask.Operations)
                        {
                            Job job = CreateOperation(operation, warnings);

                            if (job is not null)
                            {
                                ProcessOperationState(job, operation, warnings, now, currentUser);
                                operationResults.Add(Map<XmlTaskResultOperation>(job));
                            }
                            TickProgress(stepValue, ref currentProgress);
                        }
                        jobService.NotifyJobsUpdateProgress(true, 100);
                        result = new XmlTaskResultOperationCollection() { Operations = operationResults.ToArray(), Warnings = warnings.ToArray() };
                        jobService.NotifyJobsUpdateProgress(false, 0);
                        break;
                    case AddScheduledOperationTaskXml addTask:
                        var newOperation = addTask.Operation;
                        // A null result always follows a warning added by CreateOperation's catch,
                        // so warnings[0] holds that error message and is rethrown.
                        var createdOperation = CreateOperation(newOperation, warnings) ?? throw new Exception(warnings[0]);

                        ProcessOperationState(createdOperation, newOperation, warnings, now, currentUser);

                        result = Map<XmlTaskResultOperation>(createdOperation);
                        break;
                    case RemoveScheduleOperationsTaskXml removeTask:
                        RemoveOperationsFromSchedule(removeTask.Operations, warnings);
                        result = new XmlTaskResultRemoveOperations() { Warnings = warnings.ToArray() };
                        break;
                    case CreateOperationTaskXml createTask:
                        result = Map<XmlTaskResultOperation>(CreateOperation(createTask.Operation, warnings) ?? throw new Exception(warnings[0]));
                        break;
                    case ScheduleOperationTaskXml
                    or UnscheduleOperationTaskXml
                    or RunOperationTaskXml
                    or CompleteOperationTaskXml
                    or UpdateOperationDocumentsTaskXml
                    or UpdateOperationTagsTaskXml
                    or PushOperationToPoolTaskXml
                    or RemoveOperationFromPoolTaskXml:
                        result = ApplyOperationPatch(task, out var warnings_);
                        // For a single patch, any warning, such as a job not being found, is
                        // raised as InvalidOperationException with the first message, and the
                        // result is discarded.
                        if (warnings_.Any())
                        {
                            throw new InvalidOperationException(warnings_.First());
                        }
                        break;
                    case PatchOperationsTaskXml patchTask:
                        // Patches are applied in order and their warnings collected, and their
                        // results are dropped. A patch that throws instead of warning stops the
                        // loop and propagates.
                        foreach (XmlTaskBase p in patchTask.Patches)
                        {
                            ApplyOperationPatch(p, out var warnings__);

                            warnings.AddRange(warnings__);
                        }
                        result = new XmlTaskResultPatchOperations()
                        {
                            Warnings = warnings.ToArray()
                        };
                        break;
                }

                return result;
            }
            finally
            {
                // Sent on every exit, so a failure part-way through an import still switches the
                // progress indicator off.
                jobService.NotifyJobsUpdateProgress(false, 0);
            }
        }
    }
}
