/*
 * Checks work center settings from the input model and applies them to an Equipment entity.
 * Validate rejects discreteness values out of range. InternalUpdate copies the form fields and
 * resolves the server from its id. It then sets the driver through the equipment service and
 * registers an equipment-changed action with the structural unit notifier, carrying the id, the
 * name and the driver identifier read after the driver was set.
 */
using System.Linq;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class WorkCenterSettingsFactory : EntityFactoryBase<Equipment, WorkCenterSettingsInputModel>
{
  private readonly IStructuralUnitNotifier structuralUnitNotifier;
  private readonly IRepositoryExceptionBuilder exceptionBuilder;
  private readonly IEquipmentService equipmentService;

  // Methods

  protected override void Validate(WorkCenterSettingsInputModel dto)
  {
    // The lambda describes the invalid case, so values below 1 fail and 1 itself passes.
    // NormativeReleaseDiscreteness likewise accepts 0.01 and rejects 0.009.
    exceptionBuilder.Validate<Equipment>(() => dto.ReleaseDiscreteness < 1, nameof(dto.ReleaseDiscreteness), "Should be more than 1");
    exceptionBuilder.Validate<Equipment>(() => dto.NormativeReleaseDiscreteness < 0.01m, nameof(dto.NormativeReleaseDiscreteness), "Should be more than 0.01");
  }
  
  protected override void InternalUpdate(Equipment entity, WorkCenterSettingsInputModel dto, bool isCreation)
  {
    entity.IgnoredInSummaryStateChannels = dto.IgnoredInSummaryStateChannels;
    entity.ForemanMustConfirmIncompleteJobClose = dto.ForemanMustConfirmIncompleteJobClose;
    entity.ForemanMustConfirmDisorderedJobStart = dto.ForemanMustConfirmDisorderedJobStart;
    entity.AllowMultipleTasksSimultaneously = dto.AllowMultipleTasksSimultaneously;
    entity.ProhibitedJobStartWhenAnotherJobIsSuspended = dto.ProhibitedJobStartWhenAnotherJobIsSuspended;
    entity.AllowMultiplePersonalShifts = dto.AllowMultiplePersonalShifts;
    entity.AllowMultipleForemanShifts = dto.AllowMultipleForemanShifts;
    entity.UseMachineStatisticsOutput = dto.UseMachineStatisticsOutput;
    entity.CounterIncrementType = dto.CounterIncrementType;
    entity.EnableRealTimeValidation = dto.EnableRealTimeValidation;
    entity.RealTimeValidationDetermineNcStrategy = dto.RealTimeValidationDetermineNcStrategy;
    entity.SpecifyChannelNumberOnJobStart = dto.SpecifyChannelNumberOnJobStart;
    entity.ReleaseCountingType = dto.ReleaseCountingType;
    entity.ReleaseDiscreteness = dto.ReleaseDiscreteness;
    entity.NormativeReleaseDiscreteness = dto.NormativeReleaseDiscreteness;
    entity.ReleaseQualityMark = dto.ReleaseQualityMark;
    entity.ParseNcDataType = dto.ParseNcDataType;
    entity.NcSystemNameFormatType = dto.NcSystemNameFormatType;

    // Core_Settings_ObjectStorage - begin
    entity.Server = Query.SingleOrDefault<Server>(dto.ServerId);
    // The driver identifier is read before SetDriverIdentifier runs, because the service may
    // change it. The saved value decides below whether the driver actually changed.
    var previousDriverIdentifier = entity.DriverIdentifier;
    equipmentService.SetDriverIdentifier(entity, dto.DriverIdentifier);
    // MainChannel from the form is applied only when the driver stays the same. On a driver change
    // the submitted channel is ignored, and the entity keeps whatever channel it holds after
    // SetDriverIdentifier.
    if (previousDriverIdentifier == dto.DriverIdentifier)
    {
      entity.MainChannel = dto.MainChannel;
    }
    // Core_Settings_ObjectStorage - end
 
    structuralUnitNotifier.Register(new EquipmentChangedActionDto(entity.Id, entity.Name, entity.DriverIdentifier));
  }

  // Constructors

  public WorkCenterSettingsFactory(IDatabaseContext databaseContext, IStructuralUnitNotifier structuralUnitNotifier, IRepositoryExceptionBuilder exceptionBuilder, IEquipmentService equipmentService) 
    : base(databaseContext)
  {
    // The dependencies are kept for Validate and InternalUpdate. The database context goes to the
    // base factory, which provides the Query used to resolve the server.
    this.structuralUnitNotifier = structuralUnitNotifier;
    this.exceptionBuilder = exceptionBuilder;
    this.equipmentService = equipmentService;
  }
}
