/*
 * Returns resolved autoclassification settings for one structural unit. It has the same setting
 * fields as the input model, plus UseParentSettings and InheritedFromName.
 * DowntimeAutoclassificationSettingsService fills these two to show whether the values are the
 * unit's own or come from an ancestor, and which unit that is. Instances may be cached and shared
 * between readers.
 */
using System;

using DORSANEX.Core.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class DowntimeAutoclassificationSettingsViewModel:IIdContainer
    {
        public long Id { get; set; }
        /// <summary>
        /// For inherited settings this is the ancestor that owns them, not the unit that was asked
        /// for.
        /// </summary>
        public long OwnerId { get; set; }
        /// <summary>
        /// True when the values were resolved through an ancestor search; false when mapped
        /// straight from the unit's own settings.
        /// </summary>
        public bool UseParentSettings { get; set; }
        /// <summary>
        /// Name of the unit whose settings were used; left unset for a unit's own settings.
        /// </summary>
        public string InheritedFromName { get; set; }
        public bool SplitDowntimeReasonsBySchedule { get; set; }
        public bool AutoclassifyDowntimeReasonsBySchedule { get; set; }
        public bool AutoclassifyDowntimesDuringMaintenanceJob { get; set; }
        public bool AutoclassifyDowntimesDuringAdjustmentJob { get; set; }
        public bool AutoclassifyDowntimesDuringInnovationJob { get; set; }
        public bool AutoclassifyShortDowntimes { get; set; }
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
