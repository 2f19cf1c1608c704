/*
 * Reads and writes downtime autoclassification settings for structural units, where a unit either
 * owns settings or takes those of the nearest ancestor that does, with the Enterprise at the top
 * given default settings when it has none. Get checks the cache, then resolves from the unit or
 * its ancestors, and caches the result only for Equipment. DetachFromParent copies the inherited
 * values into a new settings entity for the unit, AttachToParent removes the unit's own settings,
 * and Update writes input onto existing settings or, for an Enterprise only, onto new ones. Reads
 * share a read lock; each write takes the write lock and clears the whole cache.
 */
using System;
using System.Threading;

using DORSANEX.Core.Contracts;

using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class DowntimeAutoclassificationSettingsService : IDowntimeAutoclassificationSettingsService
    {
        /// <summary>
        /// Writers hold the write lock for their whole change, so no Get can read or cache settings
        /// while a change and its cache clear are in progress.
        /// </summary>
        private readonly ReaderWriterLockSlim lockSlim = new ReaderWriterLockSlim();
        private readonly DowntimeAutoclassificationSettingsCache cache;
        private readonly IStructuralUnitService structuralUnitService;

        /// <summary>
        /// On a cache miss the unit's own settings are mapped with UseParentSettings false;
        /// otherwise the ancestors are searched. Example: Equipment 7 without settings under a line
        /// that has some returns the line's values with InheritedFromName set to the line's name
        /// and UseParentSettings true, cached under 7.
        /// </summary>
        public DowntimeAutoclassificationSettingsViewModel Get(long id)
        {
            lockSlim.EnterReadLock();
            try {
                // A hit returns the shared cached instance, not a copy.
                if (cache.TryGetValue(id ,out var settings)) {
                    return settings;
                }
                var unit = structuralUnitService.GetStructuralUnit(id);

                // GetParentSettings is given the unit itself; since it has no settings, the search
                // moves straight to its parent unless the unit is an Enterprise, which then gets
                // default settings.
                var dto = unit.DowntimeAutoclassificationSettings != null
                    ? Map(unit.DowntimeAutoclassificationSettings)
                    : GetParentSettings(unit);

                // Results for other unit types are not cached and are resolved again on each call.
                if (unit is Equipment) {
                    cache.TryAdd(id, dto);
                }

                return dto;
            } finally {
                lockSlim.ExitReadLock();
            }
        }

        public void DetachFromParent(long id)
        {
            lockSlim.EnterWriteLock();
            try {
                // Retrieve the current structural unit
                var entity = structuralUnitService.GetStructuralUnit(id);
                // The whole cache is cleared, not only this unit's entry, because units below it
                // may have cached values inherited through it.
                InvalidateCache();

                // Get the parent's settings (since we are detaching from the parent, we need to inherit from the parent)
                var parentSettings = GetParentSettings(entity.ParentUnit);

                // Prepare a new settings model based on the parent's settings, but specific to this entity
                var dto = new DowntimeAutoclassificationSettingsInputModel
                {
                    OwnerId = entity.Id,  // Set the current entity's ID as the new owner
                    SplitDowntimeReasonsBySchedule = parentSettings.SplitDowntimeReasonsBySchedule,
                    AutoclassifyDowntimeReasonsBySchedule = parentSettings.AutoclassifyDowntimeReasonsBySchedule,
                    AutoclassifyDowntimesDuringMaintenanceJob = parentSettings.AutoclassifyDowntimesDuringMaintenanceJob,
                    AutoclassifyDowntimesDuringAdjustmentJob = parentSettings.AutoclassifyDowntimesDuringAdjustmentJob,
                    AutoclassifyDowntimesDuringInnovationJob = parentSettings.AutoclassifyDowntimesDuringInnovationJob,
                    AutoclassifyShortDowntimes = parentSettings.AutoclassifyShortDowntimes,
                    ShortDowntimeDuration = parentSettings.ShortDowntimeDuration,
                    IgnoreShortDowntimesInOperator = parentSettings.IgnoreShortDowntimesInOperator,
                    ShortDowntimeDurationInOperator = parentSettings.ShortDowntimeDurationInOperator,
                    UseDowntimeClassificationForEmergencyStop = parentSettings.UseDowntimeClassificationForEmergencyStop,
                    AutoclassifyShortEmergencyStops = parentSettings.AutoclassifyShortEmergencyStops,
                    ShortEmergencyStopDuration = parentSettings.ShortEmergencyStopDuration,
                    UseDowntimeClassificationForAdjustment = parentSettings.UseDowntimeClassificationForAdjustment,
                    AutoclassifyShortAdjustments = parentSettings.AutoclassifyShortAdjustments,
                    ShortAdjustmentDuration = parentSettings.ShortAdjustmentDuration,
                    UseDowntimeClassificationForUndefined = parentSettings.UseDowntimeClassificationForUndefined,
                    AutoclassifyShortUndefined = parentSettings.AutoclassifyShortUndefined,
                    ShortUndefinedDuration = parentSettings.ShortUndefinedDuration
                };

                // Create a new settings entity that will be specific to this entity
                var updatedSettings = new DowntimeAutoclassificationSettings(entity.Id);

                // Apply the new settings
                Update(updatedSettings, dto);
            } finally {
                lockSlim.ExitWriteLock();
            }
        }

        /// <summary>
        /// Removing the unit's own settings makes later Get calls fall back to its ancestors. If
        /// the unit has no own settings, the Remove call is made on null and throws.
        /// </summary>
        public void AttachToParent(long id)
        {
            lockSlim.EnterWriteLock();
            try {
                var entity = structuralUnitService.GetStructuralUnit(id);
                InvalidateCache();
                entity.DowntimeAutoclassificationSettings.Remove();
            }
            finally {
                lockSlim.ExitWriteLock();
            }
        }

        public void Update(long id, DowntimeAutoclassificationSettingsInputModel inputModel)
        {
            lockSlim.EnterWriteLock();
            try {
                var entity = structuralUnitService.GetStructuralUnit(id);
                InvalidateCache();
                // The owner always comes from the loaded unit, whatever the caller put in OwnerId.
                inputModel.OwnerId = entity.Id;

                // Only an Enterprise may get settings created here; any other unit without its own
                // settings makes this method throw InvalidOperationException.
                if (entity.DowntimeAutoclassificationSettings == null) {
                    // Parent settings will be inherited automatically when model and model settings will be hidden on the frontend.
                    if (entity is not Enterprise) {
                        throw new InvalidOperationException("Settings is null. Settings updating is impossible");
                    }

                    var newSettings = new DowntimeAutoclassificationSettings(entity.Id);
                    Update(newSettings,inputModel);
                    return;
                }

                // Copies the stored settings' id back into the caller's input model before the
                // values are written.
                inputModel.Id = entity.DowntimeAutoclassificationSettings.Id;
                Update(entity.DowntimeAutoclassificationSettings, inputModel);

            } finally {
                lockSlim.ExitWriteLock();
            }
        }

        /// <summary>
        /// Creates default (factory) settings for downtime autoclassification for Enterprise
        /// </summary>
        private void CreateDefaultSettings(Enterprise enterprise) {
            // All flags start off and all five duration thresholds start at one minute. The
            // settings are assigned to the enterprise directly, not through Update.
            enterprise.DowntimeAutoclassificationSettings = new DowntimeAutoclassificationSettings(enterprise.Id) {
                SplitDowntimeReasonsBySchedule = false,
                AutoclassifyDowntimeReasonsBySchedule = false,
                AutoclassifyDowntimesDuringAdjustmentJob = false,
                AutoclassifyDowntimesDuringInnovationJob = false,
                AutoclassifyDowntimesDuringMaintenanceJob = false,
                AutoclassifyShortDowntimes = false,
                ShortDowntimeDuration = TimeSpan.FromMinutes(1),
                IgnoreShortDowntimesInOperator = false,
                ShortDowntimeDurationInOperator = TimeSpan.FromMinutes(1),
                UseDowntimeClassificationForEmergencyStop = false,
                AutoclassifyShortEmergencyStops = false,
                ShortEmergencyStopDuration = TimeSpan.FromMinutes(1),
                UseDowntimeClassificationForAdjustment = false,
                AutoclassifyShortAdjustments = false,
                ShortAdjustmentDuration = TimeSpan.FromMinutes(1),
                UseDowntimeClassificationForUndefined = false,
                AutoclassifyShortUndefined = false,
                ShortUndefinedDuration = TimeSpan.FromMinutes(1)

            };
        }

        /// <summary>
        /// Walks up from unit and stops at the first unit that owns settings, is an Enterprise, or
        /// is null. Example: Equipment, then Line, then Enterprise, none with settings, stops at
        /// the Enterprise, creates its defaults and returns them with InheritedFromName set to the
        /// enterprise's name. Reaching null without an Enterprise leaves nothing to map, and the
        /// access below throws.
        /// </summary>
        private DowntimeAutoclassificationSettingsViewModel GetParentSettings(IStructuralUnit unit)
        {
            while (unit is not null && unit is not Enterprise && unit.DowntimeAutoclassificationSettings == null) {
                unit = unit.ParentUnit;
            }

            if (unit is Enterprise enterprise && unit.DowntimeAutoclassificationSettings == null) {
                CreateDefaultSettings(enterprise);
            }

            var parentSettings = Map(unit.DowntimeAutoclassificationSettings);
            // Results are marked as inherited even when the unit where the walk stops owns the
            // settings, because callers start the walk at a unit without settings or at a parent.
            parentSettings.InheritedFromName = unit.Name;
            parentSettings.UseParentSettings = true;

            return parentSettings;
        }

        private void InvalidateCache()
        {
            // Drops every cached entry; the next Get for each unit resolves it again.
            cache.Clear();
        }

        /// <summary>
        /// Id and OwnerId come from the stored settings, so an inherited result carries the
        /// ancestor's ids rather than those of the unit asked for. UseParentSettings is false here;
        /// GetParentSettings sets it afterwards.
        /// </summary>
        private DowntimeAutoclassificationSettingsViewModel Map(DowntimeAutoclassificationSettings entity)
        {
            var downtimeReasonSettingsDto = new DowntimeAutoclassificationSettingsViewModel {
                Id = entity.Id,
                UseParentSettings = false,
                OwnerId = entity.OwnerId,
                SplitDowntimeReasonsBySchedule = entity.SplitDowntimeReasonsBySchedule,
                AutoclassifyDowntimeReasonsBySchedule = entity.AutoclassifyDowntimeReasonsBySchedule,
                AutoclassifyDowntimesDuringMaintenanceJob = entity.AutoclassifyDowntimesDuringMaintenanceJob,
                AutoclassifyDowntimesDuringAdjustmentJob = entity.AutoclassifyDowntimesDuringAdjustmentJob,
                AutoclassifyDowntimesDuringInnovationJob = entity.AutoclassifyDowntimesDuringInnovationJob,
                AutoclassifyShortDowntimes = entity.AutoclassifyShortDowntimes,
                ShortDowntimeDuration = entity.ShortDowntimeDuration,
                IgnoreShortDowntimesInOperator = entity.IgnoreShortDowntimesInOperator,
                ShortDowntimeDurationInOperator = entity.ShortDowntimeDurationInOperator,
                UseDowntimeClassificationForEmergencyStop = entity.UseDowntimeClassificationForEmergencyStop,
                AutoclassifyShortEmergencyStops = entity.AutoclassifyShortEmergencyStops,
                ShortEmergencyStopDuration = entity.ShortEmergencyStopDuration,
                UseDowntimeClassificationForAdjustment = entity.UseDowntimeClassificationForAdjustment,
                AutoclassifyShortAdjustments = entity.AutoclassifyShortAdjustments,
                ShortAdjustmentDuration = entity.ShortAdjustmentDuration,
                UseDowntimeClassificationForUndefined = entity.UseDowntimeClassificationForUndefined,
                AutoclassifyShortUndefined = entity.AutoclassifyShortUndefined,
                ShortUndefinedDuration = entity.ShortUndefinedDuration
            };

            return downtimeReasonSettingsDto;
        }

        /// <summary>
        /// Copies every setting field except Id, then loads the unit with the id dto.OwnerId and
        /// attaches the entity to it, so OwnerId must already be set. Both callers set it to the
        /// target unit's id first.
        /// </summary>
        private void Update(DowntimeAutoclassificationSettings entity, DowntimeAutoclassificationSettingsInputModel dto)
        {
            entity.SplitDowntimeReasonsBySchedule = dto.SplitDowntimeReasonsBySchedule;
            entity.AutoclassifyDowntimeReasonsBySchedule = dto.AutoclassifyDowntimeReasonsBySchedule;
            entity.AutoclassifyDowntimesDuringMaintenanceJob = dto.AutoclassifyDowntimesDuringMaintenanceJob;
            entity.AutoclassifyDowntimesDuringAdjustmentJob = dto.AutoclassifyDowntimesDuringAdjustmentJob;
            entity.AutoclassifyDowntimesDuringInnovationJob = dto.AutoclassifyDowntimesDuringInnovationJob;
            entity.AutoclassifyShortDowntimes = dto.AutoclassifyShortDowntimes;
            entity.ShortDowntimeDuration = dto.ShortDowntimeDuration;
            entity.IgnoreShortDowntimesInOperator = dto.IgnoreShortDowntimesInOperator;
            entity.ShortDowntimeDurationInOperator = dto.ShortDowntimeDurationInOperator;
            entity.UseDowntimeClassificationForEmergencyStop = dto.UseDowntimeClassificationForEmergencyStop;
            entity.AutoclassifyShortEmergencyStops = dto.AutoclassifyShortEmergencyStops;
            entity.ShortEmergencyStopDuration = dto.ShortEmergencyStopDuration;
            entity.UseDowntimeClassificationForAdjustment = dto.UseDowntimeClassificationForAdjustment;
            entity.AutoclassifyShortAdjustments = dto.AutoclassifyShortAdjustments;
            entity.ShortAdjustmentDuration = dto.ShortAdjustmentDuration;
            entity.UseDowntimeClassificationForUndefined = dto.UseDowntimeClassificationForUndefined;
            entity.AutoclassifyShortUndefined = dto.AutoclassifyShortUndefined;
            entity.ShortUndefinedDuration = dto.ShortUndefinedDuration;
            Query.Single<IStructuralUnit>(dto.OwnerId).DowntimeAutoclassificationSettings = entity;
        }

        public DowntimeAutoclassificationSettingsService(
            DowntimeAutoclassificationSettingsCache cache,
            IStructuralUnitService structuralUnitService)
        {
            this.cache = cache;
            this.structuralUnitService = structuralUnitService;
        }
    }
}
