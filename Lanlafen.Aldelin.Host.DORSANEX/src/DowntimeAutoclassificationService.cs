/*
 * Assigns automatic reasons to work center downtimes in response to job start, suspend, resume and
 * completion notifications, schedule state changes, downtime closing, and user edits. Each public
 * Handle method wraps its input in a classification event, writes it to an unbounded channel and
 * awaits the event's completion source. The one loop started by InnerStart reads events in order
 * and runs each inside commonSessionExecutor under the event's user, so processing never overlaps.
 * Most processors find the downtime covering the event time, rebuild its fragment list by
 * splitting or relabeling fragments, and, if anything changed, replace every stored reason with
 * the new list. InnerStop cancels the loop and cancels events still waiting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Channels;
using System.Threading.Tasks;
using DORSANEX.Core;
using DORSANEX.Core.Security;
using Microsoft.Extensions.Logging;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class DowntimeAutoclassificationService : RuntimeBase, IDowntimeAutoclassificationService
    {
        /// <summary>
        /// Higher number wins: an automatic reason may replace a fragment's reason only if its
        /// priority is strictly greater. For example, Break (20) replaces Default (0), and
        /// Maintenance (33) replaces Break, but ShortDowntime (10) cannot replace Break, and
        /// ShortDowntime cannot replace ShortAdjustment because both are 10. A reason missing from
        /// this table makes the indexer in ReasonCanBeOverridden throw KeyNotFoundException.
        /// </summary>
        private readonly Dictionary<SystemDefinedReasonOfDowntime, int> systemReasonsPriority = new()
        {
            { SystemDefinedReasonOfDowntime.Default, 0 },
            { SystemDefinedReasonOfDowntime.ShortDowntime, 10 },
            { SystemDefinedReasonOfDowntime.ShortAdjustment, 10 },
            { SystemDefinedReasonOfDowntime.ShortEmergencyStop, 10 },
            { SystemDefinedReasonOfDowntime.BreakBetweenShifts, 20 },
            { SystemDefinedReasonOfDowntime.Break, 20 },
            { SystemDefinedReasonOfDowntime.Innovation, 31 },
            { SystemDefinedReasonOfDowntime.Adjustment, 32 },
            { SystemDefinedReasonOfDowntime.Maintenance, 33 }
        };

        private readonly IScheduleAnalyticService scheduleAnalyticService;
        private readonly IDowntimeReasonService downtimeReasonService;
        private readonly IDowntimeAutoclassificationSettingsService downtimeAutoclassificationSettingsService;
        private readonly ICommonSessionExecutor commonSessionExecutor;
        private readonly ILogger<DowntimeAutoclassificationService> logger;
        private readonly ICurrentUserProvider currentUserProvider;
        private readonly IWorkCenterScheduleCache workCenterScheduleCache;
        /// <summary>
        /// Holds the RunAsync loop so InnerStop can wait for it to end; it is null until InnerStart
        /// runs.
        /// </summary>
        private Task? task;
        private readonly CancellationTokenSource cts = new CancellationTokenSource();
        /// <summary>
        /// Because the channel is unbounded, WriteAsync in the handlers does not wait for capacity;
        /// it fails only after InnerStop has completed the writer.
        /// </summary>
        private readonly Channel<ClassificationEvent> channel = Channel.CreateUnbounded<ClassificationEvent>();

        public DowntimeAutoclassificationService(
            IJobNotificationService jobNotificationService,
            IScheduleAnalyticService scheduleAnalyticService,
            IDowntimeReasonService downtimeReasonService,
            IDowntimeAutoclassificationSettingsService downtimeAutoclassificationSettingsService,
            ICommonSessionExecutor commonSessionExecutor,
            ILogger<DowntimeAutoclassificationService> logger,
            ICurrentUserProvider currentUserProvider,
            IScheduleObservable scheduleObservable,
            IWorkCenterScheduleCache workCenterScheduleCache)
        {
            this.scheduleAnalyticService = scheduleAnalyticService;
            this.downtimeReasonService = downtimeReasonService;
            this.downtimeAutoclassificationSettingsService = downtimeAutoclassificationSettingsService;
            this.commonSessionExecutor = commonSessionExecutor;
            this.logger = logger;
            this.currentUserProvider = currentUserProvider;
            this.workCenterScheduleCache = workCenterScheduleCache;
            // Each subscription returns the handler's Task, which finishes only when the loop has
            // processed the event. Notifications that arrive before InnerStart stay queued until
            // the loop starts.
            scheduleObservable.Subscribe<ScheduleStateChangedEvent>(e => HandleScheduleStateChangedAsync(e));
            jobNotificationService.Subscribe<JobRunnedActionDto>(action => HandleJobStartedAsync(action));
            jobNotificationService.Subscribe<JobSuspendedActionDto>(action => HandleJobSuspendedAsync(action));
            jobNotificationService.Subscribe<JobResumedActionDto>(action => HandleJobResumedAsync(action));
            jobNotificationService.Subscribe<JobCompletedActionDto>(action => HandleJobCompletedAsync(action));
        }

        protected override void InnerStart()
        {
            // RunAsync runs synchronously until its first ReadAsync has to wait, then returns the
            // running task.
            task = RunAsync();
        }

        protected override void InnerStop()
        {
            cts.Cancel();
            try {
                // Blocks until the loop has exited. Cancellation reaches the loop as an
                // OperationCanceledException thrown by ReadAsync, which is ignored here.
                task?.GetAwaiter().GetResult();
            } catch (OperationCanceledException) {// do nothing
            } catch (Exception ex) {
                logger.LogError(ex, "Error stopping.");
            }
            // Events left in the channel, or written after the stop, are not handled: their
            // callers get an exception instead of waiting for ever.
            channel.Writer.TryComplete();
            while (channel.Reader.TryRead(out var item)) {
                item.TaskCompletionSource.TrySetCanceled();
            }
        }

        /// <summary>
        /// Single consumer of the channel. It dispatches each event by its runtime type, and then
        /// completes or faults the event's completion source so the awaiting handler resumes with
        /// the result.
        /// </summary>
        private async Task RunAsync()
        {
            while (!cts.IsCancellationRequested) {
                // This read is outside the try, so cancellation while waiting ends the task
                // directly without touching any event.
                var item = await channel.Reader.ReadAsync(cts.Token);
                try {
                    // The processor runs inside the session executor under the user sid stored in
                    // the event, which is the system user or the user captured when the event was
                    // created.
                    commonSessionExecutor.Execute(item.UserSid, () => {
                        switch (item) {
                        case JobStartedClassificationEvent jobStarted:
                            ProcessJobStarted(jobStarted);
                            break;
                        case JobStoppedClassificationEvent jobStopped:
                            ProcessJobStopped(jobStopped);
                            break;
                        case ScheduleStateChangedClassificationEvent scheduleStateChanged:
                            ProcessScheduleStateChanged(scheduleStateChanged);
                            break;
                        case DowntimeClosedClassificationEvent downtimeClosed:
                            ProcessDowntimeClosed(downtimeClosed);
                            break;
                        case UserClassificationEvent updateDowntime:
                            ProcessUpdateDowntime(updateDowntime);
                            break;
                        case SetReasonClassificationEvent setReason:
                            ProcessSetReason(setReason);
                            break;
                        default:
                            // Caught by the general catch below: the caller gets the exception, it
                            // is logged, and the loop carries on with the next event.
                            throw new NotImplementedException("Processing event of type " + item.GetType().Name + " is not implemented");
                        }
                    });
                    item.TaskCompletionSource.SetResult();
                } catch (OperationCanceledException ex) {
                    item.TaskCompletionSource.SetException(ex);
                    // After cancellation the loop stops, and nothing left in the channel is
                    // processed; InnerStop cancels what is left.
                    break;
                } catch (Exception ex) {
                    // A failing event does not stop the loop. The exception is passed to the
                    // awaiting handler and logged.
                    item.TaskCompletionSource.SetException(ex);
                    logger.LogError(ex, "Error processing item");
                }
            }
        }

        #region Helpers

        /// <summary>
        /// StopingDevice and SwitchedOn (idle) are always classified. The other known states depend on their
        /// settings flag, and any state not listed here is never classified.
        /// </summary>
        public bool ShouldClassifyMachineState(MachineStateType machineStateType, DowntimeAutoclassificationSettingsViewModel settings)
        {
            switch (machineStateType) {
                case MachineStateType.StopingDevice:
                    return true;
                case MachineStateType.SwitchedOn:
                    return true;
                case MachineStateType.Adjustment:
                    return settings.UseDowntimeClassificationForAdjustment;
                case MachineStateType.EmergencyStop:
                    return settings.UseDowntimeClassificationForEmergencyStop;
                case MachineStateType.Undefined:
                    return settings.UseDowntimeClassificationForUndefined;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Production and ProductionWithAdjustment jobs never trigger job-based classification. The
        /// other three types depend on their settings flag, and an unknown type throws.
        /// </summary>
        public bool ShouldClassifyByJob(ProductionType productionType, DowntimeAutoclassificationSettingsViewModel settings)
        {
            switch (productionType) {
                case ProductionType.Production:
                    return false;
                case ProductionType.ProductionWithAdjustment:
                    return false;
                case ProductionType.Adjustment:
                    return settings.AutoclassifyDowntimesDuringAdjustmentJob;
                case ProductionType.Innovation:
                    return settings.AutoclassifyDowntimesDuringInnovationJob;
                case ProductionType.Maintenance:
                    return settings.AutoclassifyDowntimesDuringMaintenanceJob;
                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Maps a job type to the reason its downtimes receive. The Default results for the two
        /// production types are not reached from ProcessJobStarted or ProcessJobStopped, because
        /// ShouldClassifyByJob has already returned false for those types.
        /// </summary>
        public SystemDefinedReasonOfDowntime GetJobDowntimeReason(ProductionType productionType)
        {
            switch (productionType) {
                case ProductionType.Production:
                    return SystemDefinedReasonOfDowntime.Default;
                case ProductionType.ProductionWithAdjustment:
                    return SystemDefinedReasonOfDowntime.Default;
                case ProductionType.Adjustment:
                    return SystemDefinedReasonOfDowntime.Adjustment;
                case ProductionType.Innovation:
                    return SystemDefinedReasonOfDowntime.Innovation;
                case ProductionType.Maintenance:
                    return SystemDefinedReasonOfDowntime.Maintenance;
                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// The state gate runs first and returns false for any state outside these five, so the
        /// default branch below is not reached. StopingDevice and SwitchedOn share one flag.
        /// </summary>
        public bool ShouldClassifyAsShortDowntime(MachineStateType machineStateType, DowntimeAutoclassificationSettingsViewModel settings)
        {
            if (!ShouldClassifyMachineState(machineStateType, settings)) {
                return false;
            }
            switch (machineStateType) {
                case MachineStateType.SwitchedOn:
                    return settings.AutoclassifyShortDowntimes;
                case MachineStateType.StopingDevice:
                    return settings.AutoclassifyShortDowntimes;
                case MachineStateType.Adjustment:
                    return settings.AutoclassifyShortAdjustments;
                case MachineStateType.EmergencyStop:
                    return settings.AutoclassifyShortEmergencyStops;
                case MachineStateType.Undefined:
                    return settings.AutoclassifyShortUndefined;
                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Returns the per-state threshold at or below which a fragment counts as short. The two
        /// idle-like states share ShortDowntimeDuration.
        /// </summary>
        public TimeSpan GetShortDowntimeDuration(MachineStateType machineStateType, DowntimeAutoclassificationSettingsViewModel settings)
        {
            switch (machineStateType) {
                case MachineStateType.SwitchedOn:
                    return settings.ShortDowntimeDuration;
                case MachineStateType.StopingDevice:
                    return settings.ShortDowntimeDuration;
                case MachineStateType.Adjustment:
                    return settings.ShortAdjustmentDuration;
                case MachineStateType.EmergencyStop:
                    return settings.ShortEmergencyStopDuration;
                case MachineStateType.Undefined:
                    return settings.ShortUndefinedDuration;
                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Undefined has no short reason of its own and maps to ShortDowntime, while its threshold
        /// comes from ShortUndefinedDuration.
        /// </summary>
        public SystemDefinedReasonOfDowntime GetShortDowntimeReason(MachineStateType machineStateType)
        {
            switch (machineStateType) {
                case MachineStateType.SwitchedOn:
                    return SystemDefinedReasonOfDowntime.ShortDowntime;
                case MachineStateType.StopingDevice:
                    return SystemDefinedReasonOfDowntime.ShortDowntime;
                case MachineStateType.Adjustment:
                    return SystemDefinedReasonOfDowntime.ShortAdjustment;
                case MachineStateType.EmergencyStop:
                    return SystemDefinedReasonOfDowntime.ShortEmergencyStop;
                case MachineStateType.Undefined:
                    return SystemDefinedReasonOfDowntime.ShortDowntime;
                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// A fragment with no system-defined reason carries a reason picked from the reference
        /// book, so it is never overridden. Otherwise the priorities are compared; for example, a
        /// Default (0) fragment against Adjustment (32) gives true.
        /// </summary>
        public bool ReasonCanBeOverridden(SystemDefinedReasonOfDowntime? fragmentReason, SystemDefinedReasonOfDowntime newReason)
        {
            if (!fragmentReason.HasValue) {
                return false;
            }
            return systemReasonsPriority[fragmentReason.Value] < systemReasonsPriority[newReason];
        }

        #endregion

        #region Db helpers

        /// <summary>
        /// Finds a downtime whose record belongs to the work center and covers the timestamp, from
        /// start inclusive to end exclusive, where an open record counts as covering any later
        /// time. If several match, the first returned by the query is used.
        /// </summary>
        private DowntimeInfo? GetDowntimeInfo(long workCenterId, DateTimeOffset timestamp)
        {
            return Query.All<DowntimeInfo>()
                .Where(x => x.Record.Equipment.Id == workCenterId && x.Record.StartDate <= timestamp && (x.Record.EndDate == null || x.Record.EndDate > timestamp))
                .FirstOrDefault();
        }

        /// <summary>
        /// Replaces the stored reasons wholesale: every existing reason is removed, then one is
        /// created per fragment in list order. A fragment with a system-defined reason maps to that
        /// system reason; otherwise it is looked up by ReasonId, which must then be set.
        /// </summary>
        private void CommitUpdatedDowntime(DowntimeInfo downtimeInfo, List<DowntimeFragment> newFragments)
        {
            downtimeReasonService.Remove(downtimeInfo.DowntimeReasons.ToList());
            foreach (var fragment in newFragments) {
                ReferenceBookReasonsOfDowntime reference = fragment.SystemDefinedReasonOfDowntime.HasValue
                    ? DowntimeReasonService.GetSystemDefinedReason(fragment.SystemDefinedReasonOfDowntime.Value)
                    : Query.Single<ReferenceBookReasonsOfDowntime>(fragment.ReasonId!);
                downtimeReasonService.Create(downtimeInfo, reference, fragment.Start, fragment.End, fragment.Comment, fragment.UserSid);
            }
        }

        /// <summary>
        /// Looks at jobs whose run periods on this work center are Running and cover the timestamp.
        /// The precedence is Maintenance, then Adjustment, then Innovation, each only when its flag
        /// is on. For example, with maintenance and adjustment both running and only the adjustment
        /// flag set, the result is Adjustment.
        /// </summary>
        public SystemDefinedReasonOfDowntime GetSystemDefinedReasonByJob(long workCenterId, DowntimeAutoclassificationSettingsViewModel settings, DateTimeOffset timestamp)
        {
            bool IsMaintenanceRunning(Job[] jobs)
            {
                return jobs.Any(x => x is MaintenanceJob);
            }
            bool IsAdjustmentRunning(Job[] jobs)
            {
                // The pattern check guarantees the cast succeeds, so the null-forgiving operator
                // is sound here.
                return jobs.Any(x => x is ProductionJob && (x as ProductionJob)!.ProductionType == ProductionType.Adjustment);
            }
            bool IsInnovationRunning(Job[] jobs)
            {
                return jobs.Any(x => x is ProductionJob && (x as ProductionJob)!.ProductionType == ProductionType.Innovation);
            }
            var jobs = Query.All<JobRunPeriod>()
                    .Where(x => x.Job.Equipment.Id == workCenterId)
                    .Where(x => x.Status == RunPeriodStatus.Running)
                    .Where(x => x.Start <= timestamp && (x.End == null || x.End > timestamp))
                    .Select(x => x.Job)
                    .ToArray();
            if (settings.AutoclassifyDowntimesDuringMaintenanceJob && IsMaintenanceRunning(jobs)) {
                return SystemDefinedReasonOfDowntime.Maintenance;
            } else if (settings.AutoclassifyDowntimesDuringAdjustmentJob && IsAdjustmentRunning(jobs)) {
                return SystemDefinedReasonOfDowntime.Adjustment;
            } else if (settings.AutoclassifyDowntimesDuringInnovationJob && IsInnovationRunning(jobs)) {
                return SystemDefinedReasonOfDowntime.Innovation;
            }
            return SystemDefinedReasonOfDowntime.Default;
        }

        /// <summary>
        /// When schedule classification is on, a time inside a shift with no break gives Default,
        /// inside a break gives Break, and outside any shift gives BreakBetweenShifts. A break
        /// passed without a shift is ignored.
        /// </summary>
        public static SystemDefinedReasonOfDowntime GetSystemDefinedReasonForShiftInterval(DowntimeAutoclassificationSettingsViewModel settings, ShiftInfo? shift, BreakInfo? @break)
        {
            if (!settings.AutoclassifyDowntimeReasonsBySchedule) {
                return SystemDefinedReasonOfDowntime.Default;
            }
            if (shift != null) {
                if (@break == null) {
                    return SystemDefinedReasonOfDowntime.Default;
                } else {
                    return SystemDefinedReasonOfDowntime.Break;
                }
            } else {
                return SystemDefinedReasonOfDowntime.BreakBetweenShifts;
            }
        }

        /// <summary>
        /// Both schedule flags must be set. The shift and break at the timestamp come from the
        /// schedule analytic service.
        /// </summary>
        public SystemDefinedReasonOfDowntime GetSystemDefinedReasonBySchedule(long workCenterId, DowntimeAutoclassificationSettingsViewModel settings, DateTimeOffset timestamp)
        {
            // by schedule
            if (settings.SplitDowntimeReasonsBySchedule && settings.AutoclassifyDowntimeReasonsBySchedule) {
                var (shift, @break) = scheduleAnalyticService.GetCurrentShiftInfo(workCenterId, timestamp);
                return GetSystemDefinedReasonForShiftInterval(settings, shift, @break);
            }
            return SystemDefinedReasonOfDowntime.Default;
        }

        /// <summary>
        /// Job-based reasons take precedence over schedule-based ones, and the schedule is
        /// consulted only when no job reason applies.
        /// </summary>
        public SystemDefinedReasonOfDowntime GetSystemDefinedReason(long workCenterId, DowntimeAutoclassificationSettingsViewModel settings, DateTimeOffset timestamp)
        {
            // by jobs
            var reason = GetSystemDefinedReasonByJob(workCenterId, settings, timestamp);
            if (reason != SystemDefinedReasonOfDowntime.Default) {
                return reason;
            }
            return GetSystemDefinedReasonBySchedule(workCenterId, settings, timestamp);
        }
        #endregion

        #region Process events

        /// <summary>
        /// Applies a job's reason from its start time onward. An overridable fragment spanning the
        /// start is split into a head that keeps its reason and a tail with the job reason;
        /// overridable fragments starting at or after it are relabeled in full. For example, a
        /// Default fragment from 10:00 to open with an Adjustment job starting at 10:30 becomes
        /// Default 10:00–10:30 plus Adjustment 10:30–open.
        /// </summary>
        public void ProcessJobStarted(JobStartedClassificationEvent @event)
        {
            var downtimeAutoclassificationSettings = downtimeAutoclassificationSettingsService.Get(@event.WorkCenterId);
            // Fit settings
            if (!ShouldClassifyByJob(@event.JobProductionType, downtimeAutoclassificationSettings)) {
                return;
            }
            // Find downtime
            var downtimeInfo = GetDowntimeInfo(@event.WorkCenterId, @event.Timestamp);
            // If no downtime, exit
            if (downtimeInfo == null) {
                return;
            }
            // Fit settings 3
            if (!ShouldClassifyMachineState(downtimeInfo.Record.Type, downtimeAutoclassificationSettings)) {
                return;
            }
            // Split downtime
            var newReason = GetJobDowntimeReason(@event.JobProductionType);
            var downtime = new Downtime(downtimeInfo);
            var newFragments = new List<DowntimeFragment>();
            var hasChanges = false;
            foreach (var fragment in downtime.Fragments) {
                // A null End marks the still-open last fragment.
                if (ReasonCanBeOverridden(fragment.SystemDefinedReasonOfDowntime, newReason) && fragment.Start < @event.Timestamp) {
                    if (fragment.End == null || fragment.End > @event.Timestamp) {
                        // The head needs no ReasonId: passing ReasonCanBeOverridden implies a
                        // system-defined reason, which CommitUpdatedDowntime uses instead.
                        newFragments.Add(new DowntimeFragment {
                            Start = fragment.Start,
                            End = @event.Timestamp,
                            SystemDefinedReasonOfDowntime = fragment.SystemDefinedReasonOfDowntime,
                            UserSid = fragment.UserSid,
                            Comment = fragment.Comment
                        });
                        newFragments.Add(new DowntimeFragment {
                            Start = @event.Timestamp,
                            End = fragment.End,
                            SystemDefinedReasonOfDowntime = newReason,
                            UserSid = User.SystemUser
                        });
                        hasChanges = true;
                        continue;
                    }
                }
                // Fragments that ended at or before the job start fail both checks and are kept
                // unchanged.
                if (ReasonCanBeOverridden(fragment.SystemDefinedReasonOfDowntime, newReason) && fragment.Start >= @event.Timestamp) {
                    newFragments.Add(new DowntimeFragment {
                        Start = fragment.Start,
                        End = fragment.End,
                        SystemDefinedReasonOfDowntime = newReason,
                        UserSid = User.SystemUser
                    });
                    hasChanges = true;
                    continue;
                }
                newFragments.Add(fragment);
            }
            // Skipping the commit when nothing changed avoids deleting and recreating identical
            // reasons.
            if (hasChanges) {
                CommitUpdatedDowntime(downtimeInfo, newFragments);
            }
        }

        /// <summary>
        /// Ends a job's reason at the stop time. Only a fragment carrying exactly this job's reason
        /// and spanning the timestamp is split, with its tail reclassified as of the stop time. For
        /// example, a Maintenance fragment from 9:00 to open, completed at 9:45 during a break with
        /// schedule classification on and no other job running, becomes Maintenance 9:00–9:45 plus
        /// Break 9:45–open.
        /// </summary>
        public void ProcessJobStopped(JobStoppedClassificationEvent @event)
        {
            var downtimeAutoclassificationSettings = downtimeAutoclassificationSettingsService.Get(@event.WorkCenterId);
            // Fit settings
            if (!ShouldClassifyByJob(@event.JobProductionType, downtimeAutoclassificationSettings)) {
                return;
            }
            // Find downtime
            var downtimeInfo = GetDowntimeInfo(@event.WorkCenterId, @event.Timestamp);
            // If no downtime, exit
            if (downtimeInfo == null) {
                return;
            }
            // Fit settings 3
            if (!ShouldClassifyMachineState(downtimeInfo.Record.Type, downtimeAutoclassificationSettings)) {
                return;
            }
            // Split downtime
            var oldReason = GetJobDowntimeReason(@event.JobProductionType);
            var downtime = new Downtime(downtimeInfo);
            var newFragments = new List<DowntimeFragment>();
            var hasChanges = false;
            foreach (var fragment in downtime.Fragments) {
                // Fragments with a reference-book reason have a null system reason and never equal
                // the job reason, so they are left as they are.
                if (fragment.SystemDefinedReasonOfDowntime == oldReason && fragment.Start < @event.Timestamp) {
                    if (fragment.End == null || fragment.End > @event.Timestamp) {
                        newFragments.Add(new DowntimeFragment {
                            Start = fragment.Start,
                            End = @event.Timestamp,
                            SystemDefinedReasonOfDowntime = fragment.SystemDefinedReasonOfDowntime,
                            UserSid = fragment.UserSid,
                            Comment = fragment.Comment
                        });
                        // The tail is recomputed from the jobs still running and the schedule at
                        // the stop time, and falls back to Default if neither applies.
                        SystemDefinedReasonOfDowntime newReason = GetSystemDefinedReason(@event.WorkCenterId, downtimeAutoclassificationSettings, @event.Timestamp);
                        newFragments.Add(new DowntimeFragment {
                            Start = @event.Timestamp,
                            End = fragment.End,
                            SystemDefinedReasonOfDowntime = newReason,
                            UserSid = User.SystemUser
                        });
                        hasChanges = true;
                        continue;
                    }
                }
                // Later fragments that already carry the job reason are not relabeled here; only
                // the split fragment changes.
                newFragments.Add(fragment);
            }
            if (hasChanges) {
                CommitUpdatedDowntime(downtimeInfo, newFragments);
            }
        }

        /// <summary>
        /// Splits the downtime at a shift or break boundary. This path is gated only by the split
        /// flag and the machine state, not by the job type. Any fragment spanning the boundary is
        /// split, whatever its reason, and Default fragments starting at or after it are relabeled.
        /// </summary>
        public void ProcessScheduleStateChanged(ScheduleStateChangedClassificationEvent @event)
        {
            var downtimeAutoclassificationSettings = downtimeAutoclassificationSettingsService.Get(@event.WorkCenterId);
            // Fit settings
            if (!downtimeAutoclassificationSettings.SplitDowntimeReasonsBySchedule) {
                return;
            }
            // Find downtime
            var downtimeInfo = GetDowntimeInfo(@event.WorkCenterId, @event.TimeStamp);
            // If no downtime, exit
            if (downtimeInfo == null) {
                return;
            }
            // Fit settings 3
            if (!ShouldClassifyMachineState(downtimeInfo.Record.Type, downtimeAutoclassificationSettings)) {
                return;
            }
            // Split downtime
            var downtime = new Downtime(downtimeInfo);
            var newFragments = new List<DowntimeFragment>();
            var hasChanges = false;
            foreach (var fragment in downtime.Fragments) {
                if (fragment.Start < @event.TimeStamp) {
                    if (fragment.End == null || fragment.End > @event.TimeStamp) {
                        newFragments.Add(new DowntimeFragment {
                            Start = fragment.Start,
                            End = @event.TimeStamp,
                            UserSid = fragment.UserSid,
                            Comment = fragment.Comment,
                            ReasonId = fragment.ReasonId,
                        });
                        // A running job's reason still takes priority over the schedule for the
                        // new tail.
                        var newReason = GetSystemDefinedReasonByJob(@event.WorkCenterId, downtimeAutoclassificationSettings, @event.TimeStamp);
                        if (newReason == SystemDefinedReasonOfDowntime.Default) {
                            // The shift and break come from the event itself, not from a new
                            // schedule query, and the schedule-classification flag is still
                            // checked inside the static helper.
                            newReason = GetSystemDefinedReasonForShiftInterval(downtimeAutoclassificationSettings, @event.Shift, @event.Break);
                        }
                        newFragments.Add(new DowntimeFragment {
                            Start = @event.TimeStamp,
                            End = fragment.End,
                            UserSid = User.SystemUser,
                            SystemDefinedReasonOfDowntime = newReason
                        });
                        hasChanges = true;
                        continue;
                    }
                }
                // Only Default fragments are relabeled after the boundary, so job, break and
                // user-chosen reasons that already start there are kept.
                if (fragment.SystemDefinedReasonOfDowntime == SystemDefinedReasonOfDowntime.Default && fragment.Start >= @event.TimeStamp) {
                    var newReason = GetSystemDefinedReasonByJob(@event.WorkCenterId, downtimeAutoclassificationSettings, @event.TimeStamp);
                    if (newReason == SystemDefinedReasonOfDowntime.Default) {
                        newReason = GetSystemDefinedReasonForShiftInterval(downtimeAutoclassificationSettings, @event.Shift, @event.Break);
                    }
                    newFragments.Add(new DowntimeFragment {
                        Start = fragment.Start,
                        End = fragment.End,
                        UserSid = User.SystemUser,
                        SystemDefinedReasonOfDowntime = newReason
                    });
                    hasChanges = true;
                    continue;
                }
                newFragments.Add(fragment);
            }    
            if (hasChanges) {
                CommitUpdatedDowntime(downtimeInfo, newFragments);
            }
        }

        /// <summary>
        /// First trims the reasons to the downtime's end: reasons starting at or after it are
        /// removed, and those still running past it are closed at it. It then relabels short
        /// fragments. For example, with a 2-minute threshold, a Default fragment from 10:00:00 to
        /// 10:01:30 lasts 90 seconds and becomes ShortDowntime.
        /// </summary>
        public void ProcessDowntimeClosed(DowntimeClosedClassificationEvent @event)
        {
            // Close open downtime reasons
            var equipmentStateRecord = Query.SingleOrDefault<EquipmentStateRecord>(@event.WorkCenterStateRecordId);
            // Returns quietly if the record or its downtime no longer exists.
            if (equipmentStateRecord == null) {
                return;
            }
            var downtimeInfo = Query.All<DowntimeInfo>().Where(x => x.Record == equipmentStateRecord).FirstOrDefault();
            if (downtimeInfo == null) {
                return;
            }
            downtimeReasonService.Remove(downtimeInfo.DowntimeReasons.Where(x => x.StartDate >= @event.Timestamp));
            foreach (var downtimeReason in downtimeInfo.DowntimeReasons.Where(x => x.EndDate == null || x.EndDate > @event.Timestamp)) {
                downtimeReasonService.Close(downtimeReason, @event.Timestamp);
            }
            // Check if downtime should be reclassified as short downtime
            var settings = downtimeAutoclassificationSettingsService.Get(equipmentStateRecord.Equipment.Id);
            // States outside the classified set, or with short classification switched off, stop
            // here after the trimming above.
            if (!ShouldClassifyAsShortDowntime(equipmentStateRecord.Type, settings)) {
                return;
            }
            var reason = GetShortDowntimeReason(equipmentStateRecord.Type);
            var duration = GetShortDowntimeDuration(equipmentStateRecord.Type, settings);
            var downtime = new Downtime(downtimeInfo);
            // Update fragments
            var newFragments = new List<DowntimeFragment>();
            var hasChanges = false;
            foreach (var fragment in downtime.Fragments) {
                // A Break (20) or job-reason fragment has a higher priority than every short
                // reason (10), so only Default fragments can become short.
                if (ReasonCanBeOverridden(fragment.SystemDefinedReasonOfDowntime, reason)) {
                    // For a fragment with no end, the difference is null and the comparison is
                    // false, so open fragments are never marked short.
                    if ((fragment.End - fragment.Start) <= duration) {
                        newFragments.Add(new DowntimeFragment {
                            Start = fragment.Start,
                            End = fragment.End,
                            UserSid = User.SystemUser,
                            SystemDefinedReasonOfDowntime = reason
                        });
                        hasChanges = true;
                        continue;
                    }
                }
                newFragments.Add(fragment);
            }
            if (hasChanges) {
                CommitUpdatedDowntime(downtimeInfo, newFragments);
            }
        }

        /// <summary>
        /// Runs the closing logic directly on the calling thread under the system user, without
        /// going through the channel or the session executor.
        /// </summary>
        public void ProcessDowntimeClosed(long workCenterStateRecordId, DateTimeOffset endDate)
        {
            ProcessDowntimeClosed(new DowntimeClosedClassificationEvent
            {
                UserSid = User.SystemUser,
                WorkCenterStateRecordId = workCenterStateRecordId,
                Timestamp = endDate
            });
        }

        /// <summary>
        /// Replaces a downtime's reasons with a user-supplied list. After sorting by start, the
        /// first reason's start and the last reason's end are forced to the record's bounds. For
        /// example, for a record from 10:00 to 10:20 and reasons A 10:02–10:10 and B 10:10–open, A
        /// becomes 10:00–10:10 and B 10:10–10:20.
        /// </summary>
        public void ProcessUpdateDowntime(UserClassificationEvent userClassificationEvent)
        {
            // Create timestamp ordered list of reasons
            var reasons = userClassificationEvent.DowntimeInfoModel.Reasons.OrderBy(c => c.StartDate).ToArray();
            // An empty list leaves the stored reasons untouched.
            if (reasons.Length == 0) {
                return;
            }
            // Find downtime
            var workCenterStateRecord = Query.SingleOrDefault<EquipmentStateRecord>(userClassificationEvent.WorkCenterStateRecordId);
            if (workCenterStateRecord == null) {
                return;
            }
            // Fit settings
            var downtimeAutoclassificationsettings = downtimeAutoclassificationSettingsService.Get(workCenterStateRecord.Equipment.Id);
            if (!ShouldClassifyMachineState(workCenterStateRecord.Type, downtimeAutoclassificationsettings)) {
                return;
            }
            var downtimeInfo = Query.All<DowntimeInfo>().Where(x => x.Record == workCenterStateRecord).FirstOrDefault();
            if (downtimeInfo == null) {
                return;
            }
            // Set start date and end date
            var startDate = downtimeInfo.Record.StartDate;
            var endDate = downtimeInfo.Record.EndDate;
            // This changes the model objects passed in by the caller.
            reasons[0].StartDate = startDate;
            reasons[reasons.Length - 1].EndDate = endDate;
            // Validate reasons
            ValidateDowntimeReasons(reasons);
            // Remove downtime reasons
            downtimeReasonService.Remove(downtimeInfo.DowntimeReasons.ToArray());
            downtimeInfo.StopClass = userClassificationEvent.DowntimeInfoModel.StopClass;
            // Create downtime reason
            foreach (var reason in reasons) {
                // Query.Single requires every reason id to exist in the reference book.
                var downtimeBookReason = Query.Single<ReferenceBookReasonsOfDowntime>(reason.ReasonId);
                downtimeReasonService.Create(downtimeInfo, downtimeBookReason, reason.StartDate, reason.EndDate, reason.OperatorComment, userClassificationEvent.UserSid);
            }
        }

        /// <summary>
        /// Each reason must end after it starts, and each must start exactly where the previous one
        /// ended. A null end is accepted only on the last reason, since a following reason would
        /// fail the continuity check. For example, 10:00–10:05 followed by 10:06–10:10 throws
        /// because of the one-minute gap.
        /// </summary>
        private static void ValidateDowntimeReasons(DowntimeReasonModel[] reasons)
        {
            for (var i = 0; i < reasons.Length; i++) {
                var reason = reasons[i];
                // Validate StartDate < EndDate
                if (reason.EndDate.HasValue && reason.EndDate.Value <= reason.StartDate) {
                    throw new InvalidOperationException($"Invalid downtime reason period: start date {reason.StartDate}, end date {reason.EndDate.Value}.");
                }

                if (i > 0) {
                    // Validate StartDate == EndDate of the previous
                    var previousEndDate = reasons[i - 1].EndDate;
                    if (previousEndDate == null || previousEndDate != reason.StartDate) {
                        throw new InvalidOperationException($"Invalid downtime reason period: start date {reason.StartDate}, expected start date {reasons[i - 1].EndDate}.");
                    }
                }
            }
        }

        /// <summary>
        /// Delegates directly to the reason service, with no settings check or fragment rebuilding.
        /// </summary>
        public void ProcessSetReason(SetReasonClassificationEvent @event)
        {
            downtimeReasonService.SetDowntimeReason(@event.DowntimeReasonId, @event.ReferenceBookReasonOfDowntimeId, @event.OperatorComment);
        }

        #endregion

        #region Helpers: Handle Notifications
        /// <summary>
        /// Each handler follows the same pattern: drop inputs without a work center or the needed
        /// time, enqueue an event, and await its completion so processing errors reach the
        /// notifier. Start uses the job's actual start as the timestamp.
        /// </summary>
        public async Task HandleJobStartedAsync(JobRunnedActionDto action)
        {
            if (!action.Job.EquipmentId.HasValue || !action.Job.ActualStart.HasValue) {
                return;
            }
            var @event = new JobStartedClassificationEvent {
                UserSid = User.SystemUser,
                WorkCenterId = action.Job.EquipmentId.Value,
                Timestamp = action.Job.ActualStart.Value,
                JobProductionType = action.Job.ProductionType
            };
            await channel.Writer.WriteAsync(@event);
            await @event.TaskCompletionSource.Task;
        }

        /// <summary>
        /// A suspension is handled like a stop at the action time, ending the job's reason from
        /// that point on.
        /// </summary>
        public async Task HandleJobSuspendedAsync(JobSuspendedActionDto action)
        {
            if (!action.Job.EquipmentId.HasValue) {
                return;
            }
            var @event = new JobStoppedClassificationEvent {
                UserSid = User.SystemUser,
                WorkCenterId = action.Job.EquipmentId.Value,
                Timestamp = action.ActionTime,
                JobProductionType = action.Job.ProductionType
            };
            await channel.Writer.WriteAsync(@event);
            await @event.TaskCompletionSource.Task;
        }

        /// <summary>
        /// A resumption is handled like a start at the action time, so the job reason applies again
        /// from then on.
        /// </summary>
        public async Task HandleJobResumedAsync(JobResumedActionDto action)
        {
            if (!action.Job.EquipmentId.HasValue) {
                return;
            }
            var @event = new JobStartedClassificationEvent {
                UserSid = User.SystemUser,
                WorkCenterId = action.Job.EquipmentId.Value,
                Timestamp = action.ActionTime,
                JobProductionType = action.Job.ProductionType
            };
            await channel.Writer.WriteAsync(@event);
            await @event.TaskCompletionSource.Task;
        }

        /// <summary>
        /// Completion uses the job's actual end; a job without one is ignored.
        /// </summary>
        public async Task HandleJobCompletedAsync(JobCompletedActionDto action)
        {
            if (!action.Job.EquipmentId.HasValue || !action.Job.ActualEnd.HasValue) {
                return;
            }
            var @event = new JobStoppedClassificationEvent {
                UserSid = User.SystemUser,
                WorkCenterId = action.Job.EquipmentId.Value,
                Timestamp = action.Job.ActualEnd.Value,
                JobProductionType = action.Job.ProductionType
            };
            await channel.Writer.WriteAsync(@event);
            await @event.TaskCompletionSource.Task;
        }

        /// <summary>
        /// Enqueues one event per work center linked to the schedule and waits for each before
        /// sending the next. If one fails, the exception ends the loop and the remaining work
        /// centers are not processed.
        /// </summary>
        public async Task HandleScheduleStateChangedAsync(ScheduleStateChangedEvent @event)
        {
            var workCenters = workCenterScheduleCache.GetWorkCenters(@event.ScheduleId);
            foreach (var workCenter in workCenters) {
                var scheduleStateChanged = new ScheduleStateChangedClassificationEvent {
                    UserSid = User.SystemUser,
                    WorkCenterId = workCenter.Id,
                    TimeStamp = @event.Timestamp,
                    Shift = @event.Shift,
                    Break = @event.Break
                };
                await channel.Writer.WriteAsync(scheduleStateChanged);
                await scheduleStateChanged.TaskCompletionSource.Task;
            }
        }

        public async Task HandleWorkCenterStateClosedAsync(long workCenterStateRecordId, DateTimeOffset endDate)
        {
            var @event = new DowntimeClosedClassificationEvent {
                UserSid = User.SystemUser,
                WorkCenterStateRecordId = workCenterStateRecordId,
                Timestamp = endDate
            };
            await channel.Writer.WriteAsync(@event);
            await @event.TaskCompletionSource.Task;
        }

        /// <summary>
        /// The current user's sid is captured here and carried in the event, so the loop applies
        /// the edit under that user.
        /// </summary>
        public async Task HandleUpdateDowntimeAsync(long workCenterStateRecordId, DowntimeInfoModel downtimeInfoModel)
        {
            var @event = new UserClassificationEvent {
                UserSid = currentUserProvider.GetCurrentUserSid(),
                WorkCenterStateRecordId = workCenterStateRecordId,
                DowntimeInfoModel = downtimeInfoModel
            };
            await channel.Writer.WriteAsync(@event);
            await @event.TaskCompletionSource.Task;
        }

        /// <summary>
        /// Like the update handler, it records the current user in the event so the reason change
        /// runs under that user.
        /// </summary>
        public async Task HandleChangeDowntimeReasonAsync(long downtimeReasonId, long referenceBookReasonOfDowntimeId, string operatorComment)
        { 
            var @event = new SetReasonClassificationEvent {
                UserSid = currentUserProvider.GetCurrentUserSid(),
                DowntimeReasonId = downtimeReasonId,
                OperatorComment = operatorComment,
                ReferenceBookReasonOfDowntimeId = referenceBookReasonOfDowntimeId
            };
            await channel.Writer.WriteAsync(@event);
            await @event.TaskCompletionSource.Task;
        }
        #endregion

        /// <summary>
        /// Computes the automatic reason for a downtime as of its start: Default if the machine
        /// state is not classified, otherwise a running job's reason, then the schedule's.
        /// </summary>
        public SystemDefinedReasonOfDowntime GetSystemDefinedReason(DowntimeInfo downtimeInfo)
        {
            // Find equipment state record
            var equipmentStateRecord = downtimeInfo.Record;
            // Fit settings
            var downtimeAutoclassificationsettings = downtimeAutoclassificationSettingsService.Get(downtimeInfo.Record.Equipment.Id);
            var startDate = equipmentStateRecord.StartDate;
            if (!ShouldClassifyMachineState(equipmentStateRecord.Type, downtimeAutoclassificationsettings)) {
                return SystemDefinedReasonOfDowntime.Default;
            }
            return GetSystemDefinedReason(equipmentStateRecord.Equipment.Id, downtimeAutoclassificationsettings, startDate);
        }
    }
}
