/*
 * Returns one work center's settings to the client. It mirrors the input model, but gives the
 * server as an id and name pair, adds the driver's name, and holds a channel list that
 * WorkCenterSettingsRepository.Get fills after mapping.
 */
using System;
using DORSANEX.Core.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.DORSANEX.LicenseManagement;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class WorkCenterSettingsViewModel : IIdContainer, IModelWithId
{
  public long Id { get; set; }
  
  // Core_Settings_ObjectStorage - begin
  
  public Guid DriverIdentifier { get; set; }
  /// <summary>
  /// The mapper reads this from the entity. The input model has no counterpart, so it is never
  /// written back.
  /// </summary>
  public string DriverName { get; set; }
  public IdNameModel Server { get; set; }
  public int MainChannel { get; set; }
  /// <summary>
  /// Holds one entry per controller device, each saying whether that channel counts toward the
  /// summary state. Entries can be null.
  /// </summary>
  public ChannelDetailInfo[] ChannelInfoList { get; set; }

  // Core_Settings_ObjectStorage - end
  
  public ReleaseCountingType ReleaseCountingType { get; set; }
  public CounterIncrementType CounterIncrementType { get; set; }
  public ParseNcDataType ParseNcDataType { get; set; }
  public NcSystemNameFormatType NcSystemNameFormatType { get; set; }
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
