/*
 * Maps an Equipment entity onto the settings view model through one expression that the base
 * mapper consumes. Almost every field is copied straight across. The server reference goes through
 * a separate id and name mapper, and DriverName is read from the entity even though the input
 * model has no such field.
 */
using System;
using System.Linq.Expressions;
using DORSANEX.Core.DO.Repository;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class WorkCenterSettingsMapper : MapperBase<Equipment, WorkCenterSettingsViewModel>
{
  /// <summary>
  /// Turns the equipment's Server reference into the IdNameModel shown in the view model.
  /// </summary>
  private readonly IMapperBase<Server, IdNameModel> serverMapper;

  /// <summary>
  /// ChannelInfoList is not set here. WorkCenterSettingsRepository.Get fills it after mapping, from
  /// the equipment's controller devices and its ignored channel numbers.
  /// </summary>
  protected override Expression<Func<Equipment, WorkCenterSettingsViewModel>> MapExpression => 
    entity => new WorkCenterSettingsViewModel {
      Id = entity.Id,
      AllowMultiplePersonalShifts = entity.AllowMultiplePersonalShifts,
      AllowMultipleForemanShifts = entity.AllowMultipleForemanShifts,
      AllowMultipleTasksSimultaneously = entity.AllowMultipleTasksSimultaneously,
      // Core_Settings_ObjectStorage - begin
      DriverIdentifier = entity.DriverIdentifier,
      DriverName = entity.DriverName,
      Server = serverMapper.Map(entity.Server),
      MainChannel = entity.MainChannel,
      // Core_Settings_ObjectStorage - end
      ForemanMustConfirmDisorderedJobStart = entity.ForemanMustConfirmDisorderedJobStart,
      ForemanMustConfirmIncompleteJobClose = entity.ForemanMustConfirmIncompleteJobClose,
      NcSystemNameFormatType = entity.NcSystemNameFormatType,
      NormativeReleaseDiscreteness = entity.NormativeReleaseDiscreteness,
      ParseNcDataType = entity.ParseNcDataType,
      ProhibitedJobStartWhenAnotherJobIsSuspended = entity.ProhibitedJobStartWhenAnotherJobIsSuspended,
      ReleaseCountingType = entity.ReleaseCountingType,
      ReleaseDiscreteness = entity.ReleaseDiscreteness,
      ReleaseQualityMark = entity.ReleaseQualityMark,
      UseMachineStatisticsOutput = entity.UseMachineStatisticsOutput,
      CounterIncrementType = entity.CounterIncrementType,
      EnableRealTimeValidation = entity.EnableRealTimeValidation,
      RealTimeValidationDetermineNcStrategy = entity.RealTimeValidationDetermineNcStrategy,
      SpecifyChannelNumberOnJobStart = entity.SpecifyChannelNumberOnJobStart
    };

  // Constructors

  public WorkCenterSettingsMapper(IMapperBase<Server, IdNameModel> serverMapper)
  {
    this.serverMapper = serverMapper;
  }
}
