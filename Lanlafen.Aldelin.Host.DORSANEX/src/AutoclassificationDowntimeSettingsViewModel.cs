/*
 * Settings shape returned to readers: the stored values plus flags telling whether they belong to
 * the unit itself or were inherited, and from where.
 */
using System;
using DORSANEX.Core.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class AutoclassificationDowntimeSettingsViewModel : IIdContainer, IAutoclassificationDowntimeSettingsModel, IModelWithId
{
    public long Id { get; set; }

    public long OwnerId { get; set; }

    /// <summary>
    /// True when the values come from an ancestor unit or the system defaults rather than the
    /// unit's own record.
    /// </summary>
    public bool UseParentSettings { get; set; }

    /// <summary>
    /// Set only when no unit up the chain had settings; InheritedFromName then holds the translated
    /// system label instead of a unit name.
    /// </summary>
    public bool InheritedFromSystem { get; set; }

    public string InheritedFromName { get; set; }

    public bool AutoclassifyShortDowntimes { get; set; }

    public TimeSpan ShortDowntimeDuration { get; set; }

    public bool AutoclassifyShortAdjustments { get; set; }

    public TimeSpan ShortAdjustmentDuration { get; set; }

    public bool AutoclassifyShortEmergencyStops { get; set; }

    public TimeSpan ShortEmergencyStopDuration { get; set; }

    public bool IgnoreShortDowntimesInOperator { get; set; }

    public TimeSpan ShortDowntimeDurationInOperator { get; set; }

    public bool AutoclassifyPlannedDowntimes { get; set; }

    public bool UseDowntimeClassificationForEmergencyStop { get; set; }

    public bool UseDowntimeClassificationForAdjustment { get; set; }
}
