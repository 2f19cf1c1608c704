/*
 * Carries the settings values that the service hands to the grid repository for Add and Update.
 * Unlike the view model it has no inheritance flags, so what gets written is only the unit's own
 * values.
 */
using System;
using DORSANEX.Core.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class AutoclassificationDowntimeSettingsInputModel : IAutoclassificationDowntimeSettingsInputModel, IIdContainer
{
    /// <summary>
    /// Stays zero on the Add paths; Update overwrites it with the Id of the unit's existing stored
    /// settings.
    /// </summary>
    public long Id { get; set; }
    public long OwnerId { get; set; }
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
