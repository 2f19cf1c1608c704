/*
 * Keeps an in-memory map from schedule id to the work centers assigned to it, each held as an
 * equipment id plus driver identifier. On start, Init reads every Equipment row in a database
 * scope and asks the schedule service for each row's schedule. It then subscribes to equipment
 * created, removed, migrated and changed notifications, which patch the map. Every public method
 * and handler locks on the dictionary itself. Invalidate clears the map and rebuilds it from the
 * database under that lock, and stopping disposes the subscriptions.
 */
using DORSANEX.Core;
using DORSANEX.Core.DependencyInjection;
using DORSANEX.Core.DO.Context;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class WorkCenterScheduleCache : RuntimeBase, IWorkCenterScheduleCache
    {
        /// <summary>
        /// The dictionary is the shared state and also the lock object for every access below.
        /// </summary>
        private readonly Dictionary<long, List<WorkCenter>> workCentersBySchedule = new Dictionary<long, List<WorkCenter>>();
        private readonly IInScopeExecutor<IDatabaseContext> dbContextExecutor;
        private readonly IInScopeExecutor<IScheduleService> scheduleServiceExecutor;
        private readonly IStructuralUnitNotifier structuralUnitNotifier;
        private readonly List<IDisposable> subscriptions = new List<IDisposable>();

        public WorkCenterScheduleCache(
            IInScopeExecutor<IDatabaseContext> dbContextExecutor,
            IInScopeExecutor<IScheduleService> scheduleServiceExecutor,
            IStructuralUnitNotifier structuralUnitNotifier)
        {
            this.dbContextExecutor = dbContextExecutor;
            this.scheduleServiceExecutor = scheduleServiceExecutor;
            this.structuralUnitNotifier = structuralUnitNotifier;
        }

        private void Init()
        {
            var workCenters = dbContextExecutor.ExecuteRead(dbContext =>
                dbContext.Session.Query.All<Equipment>().Select(x => new { x.Id, x.DriverIdentifier }).ToArray());

            scheduleServiceExecutor.Execute(scheduleService =>
            {
                foreach (var workCenter in workCenters)
                {
                    var schedule = scheduleService.GetSchedule(workCenter.Id);
                    AddWorkCenter(workCenter.Id, workCenter.DriverIdentifier, schedule.Id);
                }
            });
        }

        /// <summary>
        /// A schedule's list is created the first time a work center is added to it. Lists emptied
        /// by later removals stay in the dictionary as empty entries.
        /// </summary>
        private void AddWorkCenter(long workCenterId, Guid driverIdentifier, long scheduleId)
        {
            if (!workCentersBySchedule.TryGetValue(scheduleId, out var workCenters))
            {
                workCenters = new List<WorkCenter>();
                workCentersBySchedule[scheduleId] = workCenters;
            }
            workCenters.Add(new WorkCenter(workCenterId, driverIdentifier));
        }

        /// <summary>
        /// Scans every schedule's list because only the work center id is known. It removes at most
        /// one match per list.
        /// </summary>
        private void RemoveWorkCenter(long id)
        {
            foreach (var workCenters in workCentersBySchedule.Values)
            {
                var index = workCenters.FindIndex(x => x.Id == id);
                if (index >= 0)
                {
                    workCenters.RemoveAt(index);
                }
            }
        }

        /// <summary>
        /// Clearing and rebuilding happen inside one lock, so GetWorkCenters and
        /// GetScheduleIdForWorkCenter wait for the rebuild and never see the emptied map.
        /// </summary>
        public void Invalidate()
        {
            lock (workCentersBySchedule)
            {
                workCentersBySchedule.Clear();
                Init();
            }
        }

        private void HandleEquipmentCreated(EquipmentCreatedActionDto action)
        {
            lock (workCentersBySchedule)
            {
                // The schedule is looked up for the new equipment id while the lock is held, so
                // readers wait for the lookup too.
                var scheduleId = scheduleServiceExecutor.ExecuteRead(s => s.GetSchedule(action.Id).Id);
                AddWorkCenter(action.Id, action.DriverIdentifier, scheduleId);
            }
        }

        private void HandleEquipmentRemoved(EquipmentRemovedActionDto dto)
        {
            lock (workCentersBySchedule)
                RemoveWorkCenter(dto.Id);
        }

        private void HandleEquipmentMigrated(EquipmentMigratedActionDto action)
        {
            lock (workCentersBySchedule)
            {
                // Removing before re-adding means a work center whose schedule changed ends up
                // listed only under the schedule returned now.
                RemoveWorkCenter(action.Id);

                var scheduleId = scheduleServiceExecutor.ExecuteRead(s => s.GetSchedule(action.Id).Id);
                AddWorkCenter(action.Id, action.DriverIdentifier, scheduleId);
            }
        }

        private void HandleEquipmentChanged(EquipmentChangedActionDto action)
        {
            lock (workCentersBySchedule)
            {
                RemoveWorkCenter(action.Id);

                var scheduleId = scheduleServiceExecutor.ExecuteRead(s => s.GetSchedule(action.Id).Id);
                AddWorkCenter(action.Id, action.DriverIdentifier, scheduleId);
            }
        }

        public IReadOnlyList<WorkCenter> GetWorkCenters(long scheduleId)
        {
            lock (workCentersBySchedule)
            {
                // An unknown schedule id yields an empty result rather than an error.
                if (!workCentersBySchedule.TryGetValue(scheduleId, out var value))
                    value = new List<WorkCenter>();

                // Returns a copy, so later changes to the cached list do not show through to the
                // caller.
                return value.ToArray();
            }
        }

        /// <summary>
        /// A linear search over all schedules that returns the first one listing the id. The
        /// exception is thrown after the lock is released, when no list holds the id.
        /// </summary>
        public long GetScheduleIdForWorkCenter(long workCenterId)
        {
            lock (workCentersBySchedule)
            {
                foreach (var kvp in workCentersBySchedule)
                    if (kvp.Value.FirstOrDefault(x => x.Id == workCenterId) is not null)
                        return kvp.Key;
            }

            throw new InvalidOperationException($"Schedule not found for work center with ID {workCenterId}.");
        }


        public record WorkCenter(long Id, Guid DriverIdentifier);


        /// <summary>
        /// Init fills the map before the subscriptions are made, so the handlers always patch a
        /// populated map.
        /// </summary>
        protected override void InnerStart()
        {
            base.InnerStart();
            Init();

            subscriptions.AddRange([
                structuralUnitNotifier.Subscribe<EquipmentCreatedActionDto>(HandleEquipmentCreated),
                structuralUnitNotifier.Subscribe<EquipmentRemovedActionDto>(HandleEquipmentRemoved),
                structuralUnitNotifier.Subscribe<EquipmentMigratedActionDto>(HandleEquipmentMigrated),
                structuralUnitNotifier.Subscribe<EquipmentChangedActionDto>(HandleEquipmentChanged)]);
        }

        protected override void InnerStop()
        {
            base.InnerStop();

            // Disposing each subscription stops the notifier from calling the handlers.
            foreach (var sub in subscriptions)
                sub.Dispose();
        }
    }
}
