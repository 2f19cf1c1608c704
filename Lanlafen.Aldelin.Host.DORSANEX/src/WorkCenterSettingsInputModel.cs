/*
 * Carries the settings a user submits for one work center. WorkCenterSettingsFactory validates the
 * two discreteness values and copies every field onto Equipment, resolving ServerId to an entity
 * and applying MainChannel only in one case.
 */
using System;
using DORSANEX.Core.Contracts;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class WorkCenterSettingsInputModel : IIdContainer
{
  public long Id { get; set; }
  
  // Core_Settings_ObjectStorage - begin
  public Guid DriverIdentifier { get; set; }
  /// <summary>
  /// Only the id travels here. The factory looks it up as a Server entity, and the view model
  /// returns it as an id and name pair.
  /// </summary>
  public long ServerId { get; set; }
  /// <summary>
  /// The factory applies this only when DriverIdentifier equals the driver the equipment already
  /// has.
  /// </summary>
  public int MainChannel { get; set; }
  // Core_Settings_ObjectStorage - end
  
  public int[] IgnoredInSummaryStateChannels { get; set; }
  public ReleaseCountingType ReleaseCountingType { get; set; }
  public CounterIncrementType CounterIncrementType { get; set; }
  public ParseNcDataType ParseNcDataType { get; set; }
  public NcSystemNameFormatType NcSystemNameFormatType { get; set; }
  /// <summary>
  /// Must be at least 1, and NormativeReleaseDiscreteness below must be at least 0.01, or Validate
  /// rejects the input.
  /// </summary>
  public int ReleaseDiscreteness { get; set; }
  public decimal NormativeReleaseDiscreteness { get; set; }
  public ReleaseQualityMark ReleaseQualityMark { get; set; }
  public bool ForemanMustConfirmIncompleteJobClose { get; set; }
  public bool ForemanMustConfirmDisorderedJobStart { get; set; }
  public bool AllowMultipleTasksSimultaneously { get; set; }
  public bool ProhibitedJobStartWhenAnotherJobIsSuspended { get; set; }
  public bool AllowMultiplePersonalShifts { get; set; }
  public bool AllowMultipleForemanShifts { get; set; }
  public bool UseMachineStatisticsOutput { get; set; }
  public bool EnableRealTimeValidation { get; set; }
  public RealTimeValidationDetermineNcStrategy RealTimeValidationDetermineNcStrategy { get; set; }
  public bool SpecifyChannelNumberOnJobStart { get; set; }
}
