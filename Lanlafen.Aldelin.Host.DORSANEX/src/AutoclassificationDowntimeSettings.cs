/*
 * Persisted settings that switch on automatic classification of short downtimes, planned
 * downtimes, emergency stops and adjustments, with a TimeSpan threshold next to most switches. The
 * constructor sets only OwnerId, so a newly built instance starts with every flag false and every
 * duration zero until the fields are assigned.
 */
using System;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[HierarchyRoot]
public class AutoclassificationDowntimeSettings : DORSANEXDomainObject
{
  #region Constructors

  public AutoclassificationDowntimeSettings(long ownerId)
  {
    OwnerId = ownerId;
  }

  #endregion

  #region Properties

  [Field(Nullable = false)]
  public long OwnerId { get; set; }

  [Field]
  public bool AutoclassifyShortDowntimes { get; set; }

  [Field]
  public TimeSpan ShortDowntimeDuration { get; set; }

  [Field]
  public bool IgnoreShortDowntimesInOperator { get; set; }
  
  [Field]
  public TimeSpan ShortDowntimeDurationInOperator { get; set; }

  [Field]
  public bool AutoclassifyPlannedDowntimes { get; set; }

  [Field]
  public bool UseDowntimeClassificationForEmergencyStop { get; set; }

  [Field]
  public bool AutoclassifyShortEmergencyStops { get; set; }

  [Field]
  public TimeSpan ShortEmergencyStopDuration { get; set; }

  [Field]
  public bool UseDowntimeClassificationForAdjustment { get; set; }

  [Field]
  public bool AutoclassifyShortAdjustments { get; set; }

  [Field]
  public TimeSpan ShortAdjustmentDuration { get; set; }

  #endregion
}
