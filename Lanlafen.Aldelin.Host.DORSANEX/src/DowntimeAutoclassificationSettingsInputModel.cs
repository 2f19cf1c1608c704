/*
 * Carries the settings a caller wants written for one structural unit.
 * DowntimeAutoclassificationSettingsService copies every flag and duration from it onto a stored
 * settings entity and also overwrites its OwnerId and, when settings already exist, its Id. It has
 * the same setting fields as the view model, minus the inheritance information.
 */
using System;

using DORSANEX.Core.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class DowntimeAutoclassificationSettingsInputModel:IIdContainer
    {
        /// <summary>
        /// Set by the service's public Update to the id of the unit's existing settings; the copy
        /// onto the entity does not use it.
        /// </summary>
        public long Id { get; set; }
        /// <summary>
        /// Replaced with the target unit's id before the copy, and used there to find the unit the
        /// settings are attached to.
        /// </summary>
        public long OwnerId { get; set; }
        public bool SplitDowntimeReasonsBySchedule { get; set; }
        public bool AutoclassifyDowntimeReasonsBySchedule { get; set; }
        public bool AutoclassifyDowntimesDuringMaintenanceJob { get; set; }
        public bool AutoclassifyDowntimesDuringAdjustmentJob { get; set; }
        public bool AutoclassifyDowntimesDuringInnovationJob { get; set; }
        public bool AutoclassifyShortDowntimes { get; set; }
        /// <summary>
        /// The default settings the service creates for an Enterprise set this and every other
        /// duration to one minute.
        /// </summary>
        public TimeSpan ShortDowntimeDuration { get; set; }
        public bool IgnoreShortDowntimesInOperator { get; set; }
        public TimeSpan ShortDowntimeDurationInOperator { get; set; }
        public bool UseDowntimeClassificationForEmergencyStop { get; set; }
        public bool AutoclassifyShortEmergencyStops { get; set; }
        public TimeSpan ShortEmergencyStopDuration { get; set; }
        public bool UseDowntimeClassificationForAdjustment { get; set; }
        public bool AutoclassifyShortAdjustments { get; set; }
        public TimeSpan ShortAdjustmentDuration { get; set; }
        public bool UseDowntimeClassificationForUndefined { get; set; }
        public bool AutoclassifyShortUndefined { get; set; }
        public TimeSpan ShortUndefinedDuration { get; set; }
    }
}
