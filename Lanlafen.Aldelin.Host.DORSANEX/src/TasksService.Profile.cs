/*
 * Configures AutoMapper maps that turn domain entities, reference-book records, schedule view
 * models and defect DTOs into the XML result types returned by the task service. Every map is
 * declared in the TaskServiceProfile constructor, and none holds state beyond the configuration
 * itself. When a member's source and destination are both complex types, AutoMapper finds the map
 * registered for that pair, so small maps such as the product-version, component and operation
 * ones are reused inside larger ones like jobs and technologies. Most ForMember calls only rename
 * a member, flatten a reference to its Name, Code or PersonnelNumber, or convert a millisecond
 * count into a TimeSpan.
 */
using System.Diagnostics.CodeAnalysis;
using AutoMapper;
using DORSANEX.Adapter.Dto;
using DORSANEX.Core;
using DORSANEX.Core.ImportExport;
using Lanlafen.DORSANEX.Common;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.DORSANEX.ImportExport;
using Job = Lanlafen.Aldelin.Host.DORSANEX.Job;
using JobStatus = Lanlafen.DORSANEX.Host.Contracts.JobStatus;
using MaintenanceType = Lanlafen.DORSANEX.Host.Contracts.MaintenanceType;
using OperationRunSuspendReason = Lanlafen.Aldelin.Host.DORSANEX.OperationRunSuspendReason;
using TechnologyOperationType = Lanlafen.DORSANEX.Host.Contracts.TechnologyOperationType;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Профиль маппинга для службы задач
/// </summary>
[SuppressMessage("ReSharper", "VirtualMemberCallInConstructor")]
public partial class TaskServiceProfile: Profile
{
  /// <summary>
  /// The profile's maps are registered once, when AutoMapper scans or adds this profile. Several
  /// sources (ReferenceBookOfProducts, ProductVersion, DorsanexUser, TicketGroup, TechnologyStage,
  /// TechnologyComponent, DefectDto) map to more than one destination, and the requested
  /// destination type decides which map runs. Renaming a destination class silently changes which
  /// map applies to members that rely on it.
  /// </summary>
  public TaskServiceProfile()
  {

    // Type is flattened to the product type's Name, so only the name is exported, not the type
    // record. Version takes the result of GetActiveVersion, and AutoMapper converts it through
    // whichever map in this profile matches that result's type and the Version member's type.
    CreateMap<ReferenceBookOfProducts, XmlTaskResultProduct>()
      .ForMember(x => x.Id, m => m.MapFrom(x => x.Id))
      .ForMember(x => x.Code, m => m.MapFrom(x => x.Code))
      .ForMember(x => x.Name, m => m.MapFrom(x => x.Name))
      .ForMember(x => x.Type, m => m.MapFrom(x => x.Type.Name))
      .ForMember(x => x.Category, m => m.MapFrom(x => x.Category))
      .ForMember(x => x.Comment, m => m.MapFrom(x => x.Comment))
      .ForMember(x => x.Version, m => m.MapFrom(x => x.GetActiveVersion()));

    // Each version field loses its Version prefix: VersionStatus becomes Status, VersionNumber
    // becomes Number and VersionDescription becomes Description. The same renaming is repeated for
    // control-program and subprogram versions below.
    CreateMap<ProductVersion, XmlTaskResultProductVersion>()
      .ForMember(x => x.Id, m => m.MapFrom(x => x.Id))
      .ForMember(x => x.Status, m => m.MapFrom(x => x.VersionStatus))
      .ForMember(x => x.Number, m => m.MapFrom(x => x.VersionNumber))
      .ForMember(x => x.Description, m => m.MapFrom(x => x.VersionDescription));

    // ProgramType, ProcessingType and Department are each flattened to their Name, so the export
    // carries names rather than nested reference records. The ! operators affect only the
    // compiler's nullable analysis and do not change what runs.
    CreateMap<ReferenceBookOfControlPrograms, XmlTaskResultControlProgram>()
      .ForMember(x => x.Id, m => m.MapFrom(x => x.Id))
      .ForMember(x => x.Name, m => m.MapFrom(x => x.Name))
      .ForMember(x => x.ProgramType, m => m.MapFrom(x => x.ProgramType.Name))
      .ForMember(x => x.ProcessingType, m => m.MapFrom(x => x.ProcessingType!.Name))
      .ForMember(x => x.Category, m => m.MapFrom(x => x.Category))
      .ForMember(x => x.Department, m => m.MapFrom(x => x.Department!.Name))
      .ForMember(x => x.Comment, m => m.MapFrom(x => x.Comment));

    // Unlike the subprogram version map, this one also carries NumberOfProducts, so only
    // control-program versions export a product count.
    CreateMap<VersionOfControlProgram, XmlTaskResultControlProgramVersion>()
      .ForMember(x => x.Id, m => m.MapFrom(x => x.Id))
      .ForMember(x => x.Status, m => m.MapFrom(x => x.VersionStatus))
      .ForMember(x => x.Number, m => m.MapFrom(x => x.VersionNumber))
      .ForMember(x => x.Description, m => m.MapFrom(x => x.VersionDescription))
      .ForMember(x => x.NumberOfProducts, m => m.MapFrom(x => x.NumberOfProducts))
      .ForMember(x => x.FileName, m => m.MapFrom(x => x.FileName));

    // Mirrors the control-program map but has no Department member, so subprograms are exported
    // without a department.
    CreateMap<ReferenceBookOfSubprograms, XmlTaskResultSubprogram>()
      .ForMember(x => x.Id, m => m.MapFrom(x => x.Id))
      .ForMember(x => x.Name, m => m.MapFrom(x => x.Name))
      .ForMember(x => x.ProgramType, m => m.MapFrom(x => x.ProgramType.Name))
      .ForMember(x => x.ProcessingType, m => m.MapFrom(x => x.ProcessingType!.Name))
      .ForMember(x => x.Category, m => m.MapFrom(x => x.Category))
      .ForMember(x => x.Comment, m => m.MapFrom(x => x.Comment));

    CreateMap<SubprogramVersion, XmlTaskResultSubprogramVersion>()
      .ForMember(x => x.Id, m => m.MapFrom(x => x.Id))
      .ForMember(x => x.Status, m => m.MapFrom(x => x.VersionStatus))
      .ForMember(x => x.Number, m => m.MapFrom(x => x.VersionNumber))
      .ForMember(x => x.Description, m => m.MapFrom(x => x.VersionDescription))
      .ForMember(x => x.FileName, m => m.MapFrom(x => x.FileName));

    // Only Id and Name are set explicitly. Any other destination member whose name matches a
    // source member is still filled by AutoMapper's convention matching.
    CreateMap<ControlProgramParametersSet, XmlTaskResultParameterSet>()
      .ForMember(x => x.Id, m => m.MapFrom(x => x.Id))
      .ForMember(x => x.Name, m => m.MapFrom(x => x.Name));

    // Only the name is set explicitly, under the destination name EquipmentName. This map is
    // applied wherever an Equipment value is assigned to an EquipmentXml member, for example
    // through the job map's Equipment member when the types match.
    CreateMap<Equipment, EquipmentXml>()
      .ForMember(x => x.EquipmentName, m => m.MapFrom(x => x.Name));

    // The Include calls make AutoMapper choose the derived map from the runtime type of the job. A
    // MaintenanceJob or ProductionJob passed as Job still yields the derived XML type. The derived
    // maps inherit every ForMember below, so they only configure their own extra members. A new
    // Job subclass without an Include here is exported with base fields only.
    CreateMap<Job, XmlTaskResultOperation>()
      .Include<MaintenanceJob, XmlTaskResultMaintenanceOperation>()
      .Include<ProductionJob, XmlTaskResultProductionOperation>()
      .ForMember(x => x.Id, m => m.MapFrom(x => x.Id))
      .ForMember(x => x.Identifier, m => m.MapFrom(x => x.ExternalIdentifier))
      .ForMember(x => x.Equipment, m => m.MapFrom(x => x.Equipment))
      .ForMember(x => x.TechnologyStage, m => m.MapFrom(x => x.TechnologyStage))
      .ForMember(x => x.ScheduledStartTimeString, m => m.MapFrom(x => x.PlannedStart))
      .ForMember(x => x.ScheduledEndTimeString, m => m.MapFrom(x => x.PlannedEnd))
      .ForMember(x => x.ActualStartTimeString, m => m.MapFrom(x => x.ActualStart))
      .ForMember(x => x.ActualEndTimeString, m => m.MapFrom(x => x.ActualEnd))
      .ForMember(x => x.ScheduledStartTime, m => m.MapFrom(x => (DateTimeOffset?)x.PlannedStart))
      .ForMember(x => x.ScheduledEndTime, m => m.MapFrom(x => (DateTimeOffset?)x.PlannedEnd))
      .ForMember(x => x.ActualStartTime, m => m.MapFrom(x => (DateTimeOffset?)x.ActualStart))
      .ForMember(x => x.ActualEndTime, m => m.MapFrom(x => (DateTimeOffset?)x.ActualEnd))
      .ForMember(x => x.Description, m => m.MapFrom(x => x.Description))
      .ForMember(x => x.Comment, m => m.MapFrom(x => x.Comment))
      .ForMember(x => x.Status, m => m.MapFrom(x => x.Status));

    // Reason is read from Cause. Every base job member comes through the Include on the Job map,
    // so only the maintenance-specific members are listed here.
    CreateMap<MaintenanceJob, XmlTaskResultMaintenanceOperation>()
      .ForMember(x => x.Type, m => m.MapFrom(x => x.Type))
      .ForMember(x => x.Reason, m => m.MapFrom(x => x.Cause));

    // Order is ignored, so it keeps whatever value the destination's construction leaves and has
    // to be set elsewhere if it is needed. Quantity comes from ActualQuantity and
    // ScheduledQuantity from PlannedCount. Each element of ComponentReservation is converted by
    // the JobComponentReservation map below.
    CreateMap<ProductionJob, XmlTaskResultProductionOperation>()
      .ForMember(x => x.Order, m => m.Ignore())
      .ForMember(x => x.BatchNumber, m => m.MapFrom(x => x.BatchNumber))
      .ForMember(x => x.Quantity, m => m.MapFrom(x => x.ActualQuantity))
      .ForMember(x => x.ScheduledQuantity, m => m.MapFrom(x => x.PlannedCount))
      .ForMember(x => x.ProductVersion, m => m.MapFrom(x => x.ProductVersion))
      .ForMember(x => x.ReservedComponents, m => m.MapFrom(x => x.ComponentReservation));

    // Component, Batch and Quantity are each converted by the map that matches their own types. A
    // QuantityField quantity goes through the QuantityField to QuantityXml map that follows.
    CreateMap<JobComponentReservation, ReservedComponentXml>()
      .ForMember(x => x.Component, m => m.MapFrom(x => x.Component))
      .ForMember(x => x.Batch, m => m.MapFrom(x => x.Batch))
      .ForMember(x => x.Quantity, m => m.MapFrom(x => x.Quantity));

    // Carries the three-way split of a quantity into accepted, undefined and rejected parts, one
    // to one.
    CreateMap<QuantityField, QuantityXml>()
      .ForMember(x => x.Accepted, m => m.MapFrom(x => x.Accepted))
      .ForMember(x => x.Undefined, m => m.MapFrom(x => x.Undefined))
      .ForMember(x => x.Rejected, m => m.MapFrom(x => x.Rejected));

    // A product reduced to an identifier: only its code is written. The full product export at the
    // top of the constructor is a separate map for a different destination.
    CreateMap<ReferenceBookOfProducts, XmlTaskResultIdentProduct>()
      .ForMember(x => x.ProductCode, m => m.MapFrom(x => x.Code));
    // Include requires XmlTaskResultTechnologyProducibleItem to derive from
    // XmlTaskResultIdentProductVersion, and it needs its own map, declared further down. Through
    // the Include, that map inherits ProductCode and VersionNumber without repeating them.
    // Removing either the Include or the later map breaks configuration validation or drops those
    // fields.
    CreateMap<ProductVersion, XmlTaskResultIdentProductVersion>()
      .Include<ProductVersion, XmlTaskResultTechnologyProducibleItem>()
      .ForMember(x => x.ProductCode, m => m.MapFrom(x => x.Product.Code))
      .ForMember(x => x.VersionNumber, m => m.MapFrom(x => x.VersionNumber));

    // Identifies a stage by walking TechnologyVersion.Technology for the technology's external
    // identifier and name. The stage's Order becomes StageNumber, so the third stage of version 2
    // yields VersionNumber 2 and StageNumber 3.
    CreateMap<TechnologyStage, TechnologyStageIdentXml>()
      .ForMember(x => x.TechnologyExternalIdentifier, m => m.MapFrom(x => x.TechnologyVersion.Technology.ExternalIdentifier))
      .ForMember(x => x.TechnologyName, m => m.MapFrom(x => x.TechnologyVersion.Technology.Name))
      .ForMember(x => x.VersionNumber, m => m.MapFrom(x => x.TechnologyVersion.VersionNumber))
      .ForMember(x => x.StageNumber, m => m.MapFrom(x => x.Order));

    // Same code-only identification as the XmlTaskResultIdentProduct map, but written to
    // ProductIdentXml, so the destination type decides which of the two runs.
    CreateMap<ReferenceBookOfProducts, ProductIdentXml>()
      .ForMember(x => x.ProductCode, m => m.MapFrom(x => x.Code));
    // ProductCode is read through the version's Product reference, so a version identifies itself
    // by its product's code plus its own VersionNumber.
    CreateMap<ProductVersion, ProductVersionIdentXml>()
      .ForMember(x => x.ProductCode, m => m.MapFrom(x => x.Product.Code))
      .ForMember(x => x.VersionNumber, m => m.MapFrom(x => x.VersionNumber));
    // This map has no ForMember of its own. Its members come from the Include on the
    // ProductVersion to XmlTaskResultIdentProductVersion map plus AutoMapper's same-name matching.
    CreateMap<ProductVersion, XmlTaskResultTechnologyProducibleItem>();
    // Short technology form: it has no version dates, state or stages. ProducibleItem is built
    // from ProductVersion by the map registered for that pair, the producible-item map above when
    // the types match.
    CreateMap<Technology, XmlTaskResultTechnologyInfo>()
      .ForMember(x => x.Id, m => m.MapFrom(x => x.Id))
      .ForMember(x => x.ExternalIdentifier, m => m.MapFrom(x => x.ExternalIdentifier))
      .ForMember(x => x.Name, m => m.MapFrom(x => x.Name))
      .ForMember(x => x.Description, m => m.MapFrom(x => x.Description))
      .ForMember(x => x.ProducibleItem, m => m.MapFrom(x => x.ProductVersion));
    // ActiveFrom, ActiveTo, LifeCycleState and Stages all come from GetLastVersion, which is
    // called separately for each of those four members. Only the last version's stages are
    // exported; earlier versions are not part of this result.
    CreateMap<Technology, XmlTaskResultTechnology>()
      .ForMember(x => x.Id, m => m.MapFrom(x => x.Id))
      .ForMember(x => x.ExternalIdentifier, m => m.MapFrom(x => x.ExternalIdentifier))
      .ForMember(x => x.Name, m => m.MapFrom(x => x.Name))
      .ForMember(x => x.Description, m => m.MapFrom(x => x.Description))
      .ForMember(x => x.ActiveFromString, m => m.MapFrom(x => x.GetLastVersion().ActiveFrom))
      .ForMember(x => x.ActiveToString, m => m.MapFrom(x => x.GetLastVersion().ActiveTo))
      .ForMember(x => x.State, m => m.MapFrom(x => x.GetLastVersion().LifeCycleState))
      .ForMember(x => x.ProducibleItem, m => m.MapFrom(x => x.ProductVersion))
      .ForMember(x => x.Stages, m => m.MapFrom(x => x.GetLastVersion().Stages));

    // Exports the same version data as the full technology map, but from a specific
    // TechnologyVersion instead of the one GetLastVersion picks.
    CreateMap<TechnologyVersion, XmlTaskResultTechnologyVersion>()
      .ForMember(x => x.Id, m => m.MapFrom(x => x.Id))
      .ForMember(x => x.VersionNumber, m => m.MapFrom(x => x.VersionNumber))
      .ForMember(x => x.ActiveFromString, m => m.MapFrom(x => x.ActiveFrom))
      .ForMember(x => x.ActiveToString, m => m.MapFrom(x => x.ActiveTo))
      .ForMember(x => x.State, m => m.MapFrom(x => x.LifeCycleState))
      .ForMember(x => x.Stages, m => m.MapFrom(x => x.Stages));

    // Equipments receives only the names of the stage's equipment, taken from StageEquipments.
    // Operations goes through the polymorphic TechnologyOperation map below, so each operation
    // keeps its derived XML type.
    CreateMap<TechnologyStage, XmlTaskResultTechnologyStage>()
      .ForMember(x => x.Name, m => m.MapFrom(x => x.Name))
      .ForMember(x => x.Description, m => m.MapFrom(x => x.Description))
      .ForMember(x => x.Equipments, m => m.MapFrom(x => x.StageEquipments.Select(x => x.Equipment.Name)))
      .ForMember(x => x.Operations, m => m.MapFrom(x => x.Operations));

    // As with jobs, the runtime operation type selects the derived map, and the derived maps
    // inherit Name, Description, Duration, Type and Components. A new operation subclass needs its
    // own Include, or only these base members are exported.
    CreateMap<TechnologyOperation, XmlTaskResultTechnologyOperation>()
      .Include<DataInputTechnologyOperation, XmlTaskResultDataInputTechnologyOperation>()
      .Include<TextTechnologyOperation, XmlTaskResultTextTechnologyOperation>()
      .Include<QualityControlTechnologyOperation, XmlTaskResultQualityControlTechnologyOperation>()
      .Include<NCProgramTechnologyOperation, XmlTaskResultNcProgramTechnologyOperation>()
      .ForMember(x => x.Name, m => m.MapFrom(x => x.Name))
      .ForMember(x => x.Description, m => m.MapFrom(x => x.Description))
      .ForMember(x => x.DurationString, m => m.MapFrom(x => x.Duration))
      .ForMember(x => x.Type, m => m.MapFrom(x => (TechnologyOperationType)x.Type))
      .ForMember(x => x.Components, m => m.MapFrom(x => x.Components));

    // InputFields is one string that joins the field names with commas and no spaces. Fields named
    // Depth and Width yield "Depth,Width", one field yields its bare name, and an empty Fields
    // collection yields an empty string.
    CreateMap<DataInputTechnologyOperation, XmlTaskResultDataInputTechnologyOperation>()
      .ForMember(x => x.InputFields, m => m.MapFrom(x => string.Join(',', x.Fields.Select(field => field.Name))));

    // Only Text is added; every other member comes from the base operation map through Include.
    CreateMap<TextTechnologyOperation, XmlTaskResultTextTechnologyOperation>()
      .ForMember(x => x.Text, m => m.MapFrom(x => x.Text));

    // Declares no members of its own. It exists so the Include on the base operation map has a
    // target, and its destination members come from that base map and from name matching.
    CreateMap<QualityControlTechnologyOperation, XmlTaskResultQualityControlTechnologyOperation>();

    // Each element of EquipmentPrograms is converted by the association map below into an
    // equipment name and control program name pair.
    CreateMap<NCProgramTechnologyOperation, XmlTaskResultNcProgramTechnologyOperation>()
      .ForMember(x => x.ControlPrograms, m => m.MapFrom(x => x.EquipmentPrograms));

    // Flattens each association into two names. Equipment is read through
    // TechnologyStageEquipment.Equipment, and ControlProgramName through
    // VersionOfControlProgram.ControlProgram, so the program's name is exported rather than its
    // version.
    CreateMap<NCProgramEquipmentTechnologyOperationAssociation, XmlTaskResultTechnologyProgramAssociation>()
      .ForMember(x => x.Equipment, m => m.MapFrom(x => x.TechnologyStageEquipment.Equipment.Name))
      .ForMember(x => x.ControlProgramName, m => m.MapFrom(x => x.VersionOfControlProgram.ControlProgram.Name));

    // ConstructUsing builds the destination with its parameterless constructor, so AutoMapper does
    // not try to choose a constructor by matching source members to parameters.
    CreateMap<TechnologyComponent, XmlTechnologyComponent>()
      .ConstructUsing(x => new XmlTechnologyComponent())
      .ForMember(x => x.Component, m => m.MapFrom(x => x.Component))
      .ForMember(x => x.Quantity, m => m.MapFrom(x => x.Quantity));

    // Same two members as the XmlTechnologyComponent map, written to a different destination type.
    // Component is converted by the matching map, the code-only component ident when the types
    // fit.
    CreateMap<TechnologyComponent, XmlTaskResultTechnologyComponent>()
      .ForMember(x => x.Component, m => m.MapFrom(x => x.Component))
      .ForMember(x => x.Quantity, m => m.MapFrom(x => x.Quantity));

    // A component product is identified only by its code, copied into ProductCode.
    CreateMap<ReferenceBookOfProducts, XmlTaskResultComponentIdent>()
      .ForMember(x => x.ProductCode, m => m.MapFrom(x => x.Code));

    // Product types are exported as just Id and Name.
    CreateMap<ReferenceBookOfProductType, XmlTaskResultProductType>()
      .ForMember(x => x.Id, m => m.MapFrom(x => x.Id))
      .ForMember(x => x.Name, m => m.MapFrom(x => x.Name));

    // Reduces a user to a personnel number. The brigade map uses it for the brigadier when the
    // types match.
    CreateMap<DorsanexUser, StaffPersonnelNumberXml>()
      .ForMember(x => x.PersonnelNumber, m => m.MapFrom(x => x.PersonnelNumber));

    // BrigadierPersonnelNumber is filled from the Brigadier member through whichever map matches
    // its type. With DorsanexUser, that is the personnel-number map above.
    CreateMap<ReferenceBookOfBrigade, XmlTaskResultBrigade>()
      .ForMember(x => x.Id, m => m.MapFrom(x => x.Id))
      .ForMember(x => x.Name, m => m.MapFrom(x => x.Name))
      .ForMember(x => x.BrigadierPersonnelNumber, m => m.MapFrom(x => x.Brigadier))
      .ForMember(x => x.Employees, m => m.MapFrom(x => x.Employees.Select(y => y.PersonnelNumber)));

    // ReasonType is flattened to its Name here. The full downtime reason type record is exported
    // by the separate map that follows.
    CreateMap<ReferenceBookReasonsOfDowntime, XmlTaskResultDowntimeReason>()
      .ForMember(x => x.Id, m => m.MapFrom(x => x.Id))
      .ForMember(x => x.Name, m => m.MapFrom(x => x.Name))
      .ForMember(x => x.Color, m => m.MapFrom(x => x.Color))
      .ForMember(x => x.AllowSetInAnalytics, m => m.MapFrom(x => x.AllowSetInAnalytics))
      .ForMember(x => x.AllowSetInOperator, m => m.MapFrom(x => x.AllowSetInOperator))
      .ForMember(x => x.ReasonCategory, m => m.MapFrom(x => x.ReasonCategory))
      .ForMember(x => x.ReasonType, m => m.MapFrom(x => x.ReasonType.Name));

    // Downtime reason types are exported as Id and Name only.
    CreateMap<ReferenceBookOfDowntimeReasonType, XmlTaskResultDowntimeReasonType>()
      .ForMember(x => x.Id, m => m.MapFrom(x => x.Id))
      .ForMember(x => x.Name, m => m.MapFrom(x => x.Name));

    // Overtime reasons carry Id, Name and Color, with none of the permission flags that downtime
    // reasons have.
    CreateMap<ReferenceBookReasonsOfOvertime, XmlTaskResultOvertimeReason>()
      .ForMember(x => x.Id, m => m.MapFrom(x => x.Id))
      .ForMember(x => x.Name, m => m.MapFrom(x => x.Name))
      .ForMember(x => x.Color, m => m.MapFrom(x => x.Color));

    // Positions are exported as Id and Name. The staff map's Position member uses this map when
    // its types match.
    CreateMap<ReferenceBookOfPositions, XmlTaskResultPosition>()
      .ForMember(x => x.Id, m => m.MapFrom(x => x.Id))
      .ForMember(x => x.Name, m => m.MapFrom(x => x.Name));

    // Processing types are exported as Id and Name only.
    CreateMap<ReferenceBookOfControlProgramProcessingType, XmlTaskResultProcessingType>()
      .ForMember(x => x.Id, m => m.MapFrom(x => x.Id))
      .ForMember(x => x.Name, m => m.MapFrom(x => x.Name));

    // Control program types are exported as Id and Name only.
    CreateMap<ReferenceBookOfControlProgramType, XmlTaskResultProgramType>()
      .ForMember(x => x.Id, m => m.MapFrom(x => x.Id))
      .ForMember(x => x.Name, m => m.MapFrom(x => x.Name));

    // Shift names carry Id, Name and Color.
    CreateMap<ShiftName, XmlTaskResultShift>()
      .ForMember(x => x.Id, m => m.MapFrom(x => x.Id))
      .ForMember(x => x.Name, m => m.MapFrom(x => x.Name))
      .ForMember(x => x.Color, m => m.MapFrom(x => x.Color));

    // The name parts are renamed: Name goes to FirstName, Surname to SecondName and Patronymic to
    // LastName. The user-data map below repeats the same renaming.
    CreateMap<DorsanexUser, XmlTaskResultStaff>()
      .ForMember(x => x.Id, m => m.MapFrom(x => x.Id))
      .ForMember(x => x.FirstName, m => m.MapFrom(x => x.Name))
      .ForMember(x => x.SecondName, m => m.MapFrom(x => x.Surname))
      .ForMember(x => x.LastName, m => m.MapFrom(x => x.Patronymic))
      .ForMember(x => x.PersonnelNumber, m => m.MapFrom(x => x.PersonnelNumber))
      .ForMember(x => x.Position, m => m.MapFrom(x => x.Position));

    // OperationRunSuspendReason here is the Aldelin host type named in the using alias, not a
    // same-named type from the other imported namespaces.
    CreateMap<OperationRunSuspendReason, XmlTaskResultSuspendReason>()
      .ForMember(x => x.Id, m => m.MapFrom(x => x.Id))
      .ForMember(x => x.Name, m => m.MapFrom(x => x.Name))
      .ForMember(x => x.Color, m => m.MapFrom(x => x.Color));

    // Equipments is filled from WorkCentres, with each element converted by the map that matches
    // its type.
    CreateMap<ReferenceBookOfGroupOfWorkingCenters, XmlTaskResultWorkCenterGroup>()
      .ForMember(x => x.Id, m => m.MapFrom(x => x.Id))
      .ForMember(x => x.Name, m => m.MapFrom(x => x.Name))
      .ForMember(x => x.Equipments, m => m.MapFrom(x => x.WorkCentres));

    // Each entry in Shifts is converted by the shift model map below, including its breaks.
    CreateMap<ScheduleTemplateViewModel, XmlTaskResultWorkScheduleTemplate>()
      .ForMember(x => x.Id, m => m.MapFrom(x => x.Id))
      .ForMember(x => x.Name, m => m.MapFrom(x => x.Name))
      .ForMember(x => x.DaysCount, m => m.MapFrom(x => x.DaysCount))
      .ForMember(x => x.Shifts, m => m.MapFrom(x => x.Shifts));

    // Start and End are millisecond counts converted to TimeSpan. The string forms use
    // TimeSpan.ToString(), so 28800000 gives "08:00:00". A shift ending at 97200000, which is 27
    // hours, gives "1.03:00:00" because the day part is shown once the value passes 24 hours.
    CreateMap<ScheduleTemplateShiftModel, WorkScheduleTemplateShiftXml>()
      .ForMember(x => x.Start, m => m.MapFrom(x => TimeSpan.FromMilliseconds(x.Start)))
      .ForMember(x => x.End, m => m.MapFrom(x => TimeSpan.FromMilliseconds(x.End)))
      .ForMember(x => x.Shift, m => m.MapFrom(x => x.ShiftName))
      .ForMember(x => x.StartString, m => m.MapFrom(x => TimeSpan.FromMilliseconds(x.Start).ToString()))
      .ForMember(x => x.EndString, m => m.MapFrom(x => TimeSpan.FromMilliseconds(x.End).ToString()))
      .ForMember(x => x.Breaks, m => m.MapFrom(x => x.Breaks));

    // Breaks use the same millisecond-to-TimeSpan conversion as shifts, so a break starting at
    // 43200000 gets Start 12:00:00 and StartString "12:00:00".
    CreateMap<ScheduleTemplateShiftBreakModel, WorkScheduleTemplateShiftBreakXml>()
      .ForMember(x => x.Break, m => m.MapFrom(x => x.ShiftBreakName))
      .ForMember(x => x.Start, m => m.MapFrom(x => TimeSpan.FromMilliseconds(x.Start)))
      .ForMember(x => x.End, m => m.MapFrom(x => TimeSpan.FromMilliseconds(x.End)))
      .ForMember(x => x.StartString, m => m.MapFrom(x => TimeSpan.FromMilliseconds(x.Start).ToString()))
      .ForMember(x => x.EndString, m => m.MapFrom(x => TimeSpan.FromMilliseconds(x.End).ToString()));

    // ExtraFields is always set to an empty array, so no extra fields are exported for a ticket
    // group through this map, whatever the group contains.
    CreateMap<TicketGroup, TicketGroupXml>()
      .ForMember(x => x.Name, m => m.MapFrom(x => x.Name))
      .ForMember(x => x.Icon, m => m.MapFrom(x => x.Icon))
      .ForMember(x => x.Index, m => m.MapFrom(x => x.Index))
      .ForMember(x => x.ExtraFields, m => m.MapFrom(x => Array.Empty<XmlExtraField>()));

    // Groups, TicketSources and TicketTypes are converted element by element through the name-only
    // item maps below when their types match. Groups is read from TicketGroups.
    CreateMap<TicketFilter, XmlTaskResultTicketFilter>()
      .ForMember(x => x.Id, m => m.MapFrom(x => x.Id))
      .ForMember(x => x.Name, m => m.MapFrom(x => x.Name))
      .ForMember(x => x.Groups, m => m.MapFrom(x => x.TicketGroups))
      .ForMember(x => x.Equipment, m => m.MapFrom(x => x.Equipment))
      .ForMember(x => x.TicketSources, m => m.MapFrom(x => x.TicketSources))
      .ForMember(x => x.TicketTypes, m => m.MapFrom(x => x.TicketTypes));

    // A ticket source reduced to its name, for use inside a filter.
    CreateMap<TicketSource, TicketSourceItemXml>()
      .ForMember(x => x.Name, m => m.MapFrom(x => x.Name));

    // A ticket group reduced to its name. The fuller group maps are chosen instead when the
    // destination type is TicketGroupXml or XmlTaskResultTicketGroup.
    CreateMap<TicketGroup, TicketGroupItemXml>()
      .ForMember(x => x.Name, m => m.MapFrom(x => x.Name));

    // A ticket type reduced to its name, for use inside a filter.
    CreateMap<TicketType, TicketTypeItemXml>()
      .ForMember(x => x.Name, m => m.MapFrom(x => x.Name));

    // Full group record with Id, Name, Icon and Index. It has no ExtraFields member, unlike
    // TicketGroupXml.
    CreateMap<TicketGroup, XmlTaskResultTicketGroup>()
      .ForMember(x => x.Id, m => m.MapFrom(x => x.Id))
      .ForMember(x => x.Name, m => m.MapFrom(x => x.Name))
      .ForMember(x => x.Icon, m => m.MapFrom(x => x.Icon))
      .ForMember(x => x.Index, m => m.MapFrom(x => x.Index));

    // Group is flattened to the owning group's Name, so a source refers to its group by name.
    CreateMap<TicketSource, XmlTaskResultTicketSource>()
      .ForMember(x => x.Id, m => m.MapFrom(x => x.Id))
      .ForMember(x => x.Name, m => m.MapFrom(x => x.Name))
      .ForMember(x => x.Group, m => m.MapFrom(x => x.TicketGroup.Name));

    // Source is converted from TicketSource by the map registered for its destination type.
    CreateMap<TicketType, XmlTaskResultTicketType>()
      .ForMember(x => x.Id, m => m.MapFrom(x => x.Id))
      .ForMember(x => x.Name, m => m.MapFrom(x => x.Name))
      .ForMember(x => x.Index, m => m.MapFrom(x => x.Index))
      .ForMember(x => x.Source, m => m.MapFrom(x => x.TicketSource));

    // Deactivated is exported as IsBlocked, and the name parts use the same renaming as the staff
    // map.
    CreateMap<DorsanexUser, XmlTaskResultUserData>()
      .ForMember(x => x.PersonnelNumber, m => m.MapFrom(x => x.PersonnelNumber))
      .ForMember(x => x.FirstName, m => m.MapFrom(x => x.Name))
      .ForMember(x => x.SecondName, m => m.MapFrom(x => x.Surname))
      .ForMember(x => x.LastName, m => m.MapFrom(x => x.Patronymic))
      .ForMember(x => x.IsBlocked, m => m.MapFrom(x => x.Deactivated));

    // Each item in Defects is converted by the DefectDto map below into the DefectList member.
    CreateMap<DefectListDto, XmlTaskResultDefectList>()
      .ForMember(x => x.Id, m => m.MapFrom(x => x.Id))
      .ForMember(x => x.ExternalIdentifier, m => m.MapFrom(x => x.ExternalIdentifier))
      .ForMember(x => x.Name, m => m.MapFrom(x => x.Name))
      .ForMember(x => x.StartDate, m => m.MapFrom(x => x.StartDate))
      .ForMember(x => x.EndDate, m => m.MapFrom(x => x.EndDate))
      .ForMember(x => x.Comment, m => m.MapFrom(x => x.Comment))
      .ForMember(x => x.DefectList, m => m.MapFrom(x => x.Defects));

    // ProductVersion is mapped from the DefectDto itself rather than from one of its members. The
    // DefectDto to XmlTaskResultIdentProductVersion map that follows then reads the product code
    // and version number from the same DTO when the destination types match.
    CreateMap<DefectDto, XmlTaskResultDefect>()
      .ForMember(x => x.Id, m => m.MapFrom(x => x.Id))
      .ForMember(x => x.ExternalIdentifier, m => m.MapFrom(x => x.ExternalIdentifier))
      .ForMember(x => x.Quantity, m => m.MapFrom(x => x.Quantity))
      .ForMember(x => x.TimeStamp, m => m.MapFrom(x => x.TimeStamp))
      .ForMember(x => x.Comment, m => m.MapFrom(x => x.Comment))
      .ForMember(x => x.ProductVersion, m => m.MapFrom(x => x));

    // Builds the product version identifier from flat DTO fields: ProductCode stays as ProductCode
    // and ProductVersionNumber becomes VersionNumber.
    CreateMap<DefectDto, XmlTaskResultIdentProductVersion>()
      .ForMember(x => x.ProductCode, m => m.MapFrom(x => x.ProductCode))
      .ForMember(x => x.VersionNumber, m => m.MapFrom(x => x.ProductVersionNumber));

    // PersonnelNumber is read through Operator, and Start and End become StartDate and EndDate.
    CreateMap<ShiftTarget, XmlTaskResultShiftTarget>()
      .ForMember(x => x.Id, m => m.MapFrom(x => x.Id))
      .ForMember(x => x.ExternalIdentifier, m => m.MapFrom(x => x.ExternalIdentifier))
      .ForMember(x => x.PersonnelNumber, m => m.MapFrom(x => x.Operator.PersonnelNumber))
      .ForMember(x => x.StartDate, m => m.MapFrom(x => x.Start))
      .ForMember(x => x.EndDate, m => m.MapFrom(x => x.End));

    // Job pools are exported as Id and Name only.
    CreateMap<JobPool, XmlTaskResultJobPool>()
      .ForMember(x => x.Id, m => m.MapFrom(x => x.Id))
      .ForMember(x => x.Name, m => m.MapFrom(x => x.Name));
  }
}
