/*
 * Turns enum values from the host's contract, event, messaging and other namespaces into display
 * text by looking up resource keys. GetLocalization takes any Enum, matches its runtime type
 * against the enum types it lists and passes the value to that type's GetName overload. Each
 * overload maps named members to a key made of the type name with a lowercased first letter, an
 * underscore and the member name written the same way, and reads the key through
 * ResourceManager.GetString. Values with no named arm fall back to the enum's own ToString text.
 * ToolState is the exception: a value it does not name is split into its set flag members, each
 * named through GetName, and the names are joined.
 */
using System;
using System.Collections.Generic;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.DORSANEX.Host.Localization;
using Lanlafen.Aldelin.Host.Base;
using MessageTransportType = DORSANEX.Messenger.Client.Models.MessageTransportType;

// 066's EnumExtensions (Lanlafen.Aldelin.Host.Base) is another assembly's class, and a partial class can't
// span assemblies: the host's enum texts stand in a class of their own in the host's namespace, where the
// host's EnumExtensions.X calls find it and its typed GetName overloads come before 066's general ones.
namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Holds no fields, so each result depends only on the value passed in and on what
/// ResourceManager.GetString returns for the key.
/// </summary>
public static class EnumExtensions
{
    /// <summary>
    /// Dispatches on runtime type: the boxed enum is tested against each listed enum type and, on a
    /// match, unboxed into the typed variable and passed to that type's GetName overload. A value
    /// has only one runtime type, so the typed arms never overlap, and the discard must stay last.
    /// An enum type that is not listed gets its ToString text, so localizing a new enum needs both
    /// a GetName overload and an arm here. Callers must pass a non-null item, because null reaches
    /// the discard and calling ToString on it throws NullReferenceException.
    /// </summary>
    public static string GetLocalization(this Enum item) => item switch {
        ComponentSupplyingType subTypeOfUsedResource => subTypeOfUsedResource.GetName(),
        ControlProgramEventRecordStatus subState => subState.GetName(),
        DocumentLinkType category => category.GetName(),
        DowntimeCategory category => category.GetName(),
        Lanlafen.DORSANEX.Host.Contracts.DowntimeStatus downtimeStatus => downtimeStatus.GetName(),
        DowntimeStopClass state => state.GetName(),
        Lanlafen.DORSANEX.Contracts.DriverDeviceClass state => state.GetName(),
        EquipmentStaffRole equipmentStaffRole => equipmentStaffRole.GetName(),
        Lanlafen.DORSANEX.EventManager.EventInfoType state => state.GetName(),
        EventStateType eventState => eventState.GetName(),
        Lanlafen.DORSANEX.Contracts.FileFormat state => state.GetName(),
        IndicatorValueType state => state.GetName(),
        JobStatus jobStatus => jobStatus.GetName(),
        LifeCycleState state => state.GetName(),
        Lanlafen.DORSANEX.Contracts.MachineMessageType state => state.GetName(),
        Lanlafen.DORSANEX.Contracts.MachineMode state => state.GetName(),
        Lanlafen.DORSANEX.Contracts.MachineProgramStatus state => state.GetName(),
        Lanlafen.DORSANEX.Contracts.MachineStateType state => state.GetName(),
        MaintenancePeriodMode maintenanceMode => maintenanceMode.GetName(),
        MaintenanceRuleType maintenanceType => maintenanceType.GetName(),
        MaintenanceType maintenanceType => maintenanceType.GetName(),
        MessageTransportType messageType => messageType.GetName(),
        MessageType messageType => messageType.GetName(),
        Lanlafen.DORSANEX.Host.Contracts.MetatagBehaviour metatagBehaviour => metatagBehaviour.GetName(),
        OperationStatus operationStatus => operationStatus.GetName(),
        PageType pageType => pageType.GetName(),
        Lanlafen.DORSANEX.Host.Contracts.ProductionType productionType => productionType.GetName(),
        ProductLineLotStatus productionLineLotStatus => productionLineLotStatus.GetName(),
        ProgramTextCheckResult programTextCheckResult => programTextCheckResult.GetName(),
        ReleaseCountingType releaseCountingType => releaseCountingType.GetName(),
        RuleState ruleState => ruleState.GetName(),
        SecondaryJobStatus secondaryJobStatus => secondaryJobStatus.GetName(),
        Lanlafen.DORSANEX.Contracts.ServerStatusType serverStatus => serverStatus.GetName(),
        SignalFireSource interactionSource => interactionSource.GetName(),
        StateCoverType stateCoverType => stateCoverType.GetName(),
        Status status => status.GetName(),
        SystemDefinedReasonOfDowntime systemDefinedReasonOfDowntime => systemDefinedReasonOfDowntime.GetName(),
        TechnologyOperationType technologyOperationType => technologyOperationType.GetName(),
        ThresholdSeverity thresholdSeverity => thresholdSeverity.GetName(),
        TicketStageType ticketStage => ticketStage.GetName(),
        Lanlafen.DORSANEX.Contracts.ToolState state => state.GetName(),
        TriggerState state => state.GetName(),
        _ => item.ToString()
    };

    /// <summary>
    /// Producing and UseStocks each read a componentSupplyingType_ key. Any other value, such as an
    /// int cast to this enum with no matching member, skips the resources and returns its ToString
    /// text. Every GetName overload below ends with the same kind of fallback, apart from the
    /// ToolState one.
    /// </summary>
    public static string GetName(this ComponentSupplyingType type) => type switch {
        ComponentSupplyingType.Producing => ResourceManager.GetString("componentSupplyingType_producing"),
        ComponentSupplyingType.UseStocks => ResourceManager.GetString("componentSupplyingType_useStocks"),
        _ => type.ToString()
    };
    
    /// <summary>
    /// Only Success and Error are localized. A member added to the enum later would show through
    /// ToString until it gets both an arm here and a controlProgramEventRecordStatus_ key in the
    /// resources.
    /// </summary>
    public static string GetName(this ControlProgramEventRecordStatus type) => type switch {
        ControlProgramEventRecordStatus.Success => ResourceManager.GetString("controlProgramEventRecordStatus_success"),
        ControlProgramEventRecordStatus.Error => ResourceManager.GetString("controlProgramEventRecordStatus_error"),
        _ => type.ToString()
    };

    /// <summary>
    /// Other is a declared member with its own documentLinkType_other key, so it gets localized
    /// text. The discard arm is a separate case: it handles values with no member and returns raw
    /// ToString text.
    /// </summary>
    public static string GetName(this DocumentLinkType type) => type switch {
        DocumentLinkType.DesignDocumentation => ResourceManager.GetString("documentLinkType_designDocumentation"),
        DocumentLinkType.TechnicalDocumentation => ResourceManager.GetString("documentLinkType_technicalDocumentation"),
        DocumentLinkType.ControlProgram => ResourceManager.GetString("documentLinkType_controlProgram"),
        DocumentLinkType.AdjustmentMap => ResourceManager.GetString("documentLinkType_adjustmentMap"),
        DocumentLinkType.Other => ResourceManager.GetString("documentLinkType_other"),
        _ => type.ToString()
    };
    
    /// <summary>
    /// Undefined has its own downtimeCategory_undefined key, so even the empty-looking member shows
    /// localized text instead of falling through to ToString.
    /// </summary>
    public static string GetName(this DowntimeCategory type) => type switch {
        DowntimeCategory.Undefined => ResourceManager.GetString("downtimeCategory_undefined"),
        DowntimeCategory.Scheduled => ResourceManager.GetString("downtimeCategory_scheduled"),
        DowntimeCategory.Unscheduled => ResourceManager.GetString("downtimeCategory_unscheduled"),
        DowntimeCategory.Maintenance => ResourceManager.GetString("downtimeCategory_maintenance"),
        _ => type.ToString()
    };

    /// <summary>
    /// The full namespace ties this overload, and the matching arm in GetLocalization, to
    /// Lanlafen.DORSANEX.Host.Contracts.DowntimeStatus, whatever the short name DowntimeStatus
    /// would resolve to through the using directives. Only Ignored and Processed are localized.
    /// </summary>
    public static string GetName(this Lanlafen.DORSANEX.Host.Contracts.DowntimeStatus type) => type switch {
        Lanlafen.DORSANEX.Host.Contracts.DowntimeStatus.Ignored => ResourceManager.GetString("downtimeStatus_ignored"),
        Lanlafen.DORSANEX.Host.Contracts.DowntimeStatus.Processed => ResourceManager.GetString("downtimeStatus_processed"),
        _ => type.ToString()
    };

    /// <summary>
    /// Ten arms. The key suffix is the member name with only its first letter lowercased, and
    /// digits and inner capitals are kept. For example, ActiveM00M01 reads
    /// downtimeStopClass_activeM00M01 and FeedOverride0 reads downtimeStopClass_feedOverride0.
    /// </summary>
    public static string GetName(this DowntimeStopClass type) => type switch {
        DowntimeStopClass.None => ResourceManager.GetString("downtimeStopClass_none"),
        DowntimeStopClass.Complete => ResourceManager.GetString("downtimeStopClass_complete"),
        DowntimeStopClass.ManualStop => ResourceManager.GetString("downtimeStopClass_manualStop"),
        DowntimeStopClass.Alarm => ResourceManager.GetString("downtimeStopClass_alarm"),
        DowntimeStopClass.SingleBlock => ResourceManager.GetString("downtimeStopClass_singleBlock"),
        DowntimeStopClass.ActiveM00M01 => ResourceManager.GetString("downtimeStopClass_activeM00M01"),
        DowntimeStopClass.Reset => ResourceManager.GetString("downtimeStopClass_reset"),
        DowntimeStopClass.EmergencyStop => ResourceManager.GetString("downtimeStopClass_emergencyStop"),
        DowntimeStopClass.FeedOverride0 => ResourceManager.GetString("downtimeStopClass_feedOverride0"),
        DowntimeStopClass.Interrupted => ResourceManager.GetString("downtimeStopClass_interrupted"),
        _ => type.ToString()
    };

    /// <summary>
    /// Fifteen arms, named through the full namespace. The all-capital members are lowercased
    /// entirely, so CNC, PLC and PMC read driverDeviceClass_cnc, _plc and _pmc. The other members
    /// only lower their first letter, as in MagazinePlace, which reads
    /// driverDeviceClass_magazinePlace.
    /// </summary>
    public static string GetName(this Lanlafen.DORSANEX.Contracts.DriverDeviceClass type) => type switch {
        Lanlafen.DORSANEX.Contracts.DriverDeviceClass.General => ResourceManager.GetString("driverDeviceClass_general"),
        Lanlafen.DORSANEX.Contracts.DriverDeviceClass.CNC => ResourceManager.GetString("driverDeviceClass_cnc"),
        Lanlafen.DORSANEX.Contracts.DriverDeviceClass.PLC => ResourceManager.GetString("driverDeviceClass_plc"),
        Lanlafen.DORSANEX.Contracts.DriverDeviceClass.PMC => ResourceManager.GetString("driverDeviceClass_pmc"),
        Lanlafen.DORSANEX.Contracts.DriverDeviceClass.Channel => ResourceManager.GetString("driverDeviceClass_channel"),
        Lanlafen.DORSANEX.Contracts.DriverDeviceClass.Spindle => ResourceManager.GetString("driverDeviceClass_spindle"),
        Lanlafen.DORSANEX.Contracts.DriverDeviceClass.Axis => ResourceManager.GetString("driverDeviceClass_axis"),
        Lanlafen.DORSANEX.Contracts.DriverDeviceClass.Servo => ResourceManager.GetString("driverDeviceClass_servo"),
        Lanlafen.DORSANEX.Contracts.DriverDeviceClass.Amplifier => ResourceManager.GetString("driverDeviceClass_amplifier"),
        Lanlafen.DORSANEX.Contracts.DriverDeviceClass.ControlledParameter => ResourceManager.GetString("driverDeviceClass_controlledParameter"),
        Lanlafen.DORSANEX.Contracts.DriverDeviceClass.VibrationController => ResourceManager.GetString("driverDeviceClass_vibrationController"),
        Lanlafen.DORSANEX.Contracts.DriverDeviceClass.RenishawData => ResourceManager.GetString("driverDeviceClass_renishawData"),
        Lanlafen.DORSANEX.Contracts.DriverDeviceClass.VibrationSensor => ResourceManager.GetString("driverDeviceClass_vibrationSensor"),
        Lanlafen.DORSANEX.Contracts.DriverDeviceClass.Magazine => ResourceManager.GetString("driverDeviceClass_magazine"),
        Lanlafen.DORSANEX.Contracts.DriverDeviceClass.MagazinePlace => ResourceManager.GetString("driverDeviceClass_magazinePlace"),
        _ => type.ToString()
    };

    /// <summary>
    /// Three roles, Operator, Foreman and Mechanic, each with an equipmentStaffRole_ key.
    /// </summary>
    public static string GetName(this EquipmentStaffRole type) => type switch {
        EquipmentStaffRole.Operator => ResourceManager.GetString("equipmentStaffRole_operator"),
        EquipmentStaffRole.Foreman => ResourceManager.GetString("equipmentStaffRole_foreman"),
        EquipmentStaffRole.Mechanic => ResourceManager.GetString("equipmentStaffRole_mechanic"),
        _ => type.ToString()
    };

    /// <summary>
    /// Nineteen arms. Each key suffix follows the member's spelling exactly, so Undefinded reads
    /// eventInfoType_undefinded, and renaming the member or the key alone would break the lookup.
    /// The NC-prefixed members become ncProgram and ncSubProgram. Message and Messages are separate
    /// members with separate keys.
    /// </summary>
    public static string GetName(this Lanlafen.DORSANEX.EventManager.EventInfoType type) => type switch {
        Lanlafen.DORSANEX.EventManager.EventInfoType.Undefinded => ResourceManager.GetString("eventInfoType_undefinded"),
        Lanlafen.DORSANEX.EventManager.EventInfoType.AxisLoad => ResourceManager.GetString("eventInfoType_axisLoad"),
        Lanlafen.DORSANEX.EventManager.EventInfoType.FeedRate => ResourceManager.GetString("eventInfoType_feedRate"),
        Lanlafen.DORSANEX.EventManager.EventInfoType.FeedRateOverride => ResourceManager.GetString("eventInfoType_feedRateOverride"),
        Lanlafen.DORSANEX.EventManager.EventInfoType.MachineMode => ResourceManager.GetString("eventInfoType_machineMode"),
        Lanlafen.DORSANEX.EventManager.EventInfoType.MachineState => ResourceManager.GetString("eventInfoType_machineState"),
        Lanlafen.DORSANEX.EventManager.EventInfoType.MachineStatistics => ResourceManager.GetString("eventInfoType_machineStatistics"),
        Lanlafen.DORSANEX.EventManager.EventInfoType.Message => ResourceManager.GetString("eventInfoType_message"),
        Lanlafen.DORSANEX.EventManager.EventInfoType.Messages => ResourceManager.GetString("eventInfoType_messages"),
        Lanlafen.DORSANEX.EventManager.EventInfoType.NCProgram => ResourceManager.GetString("eventInfoType_ncProgram"),
        Lanlafen.DORSANEX.EventManager.EventInfoType.NCSubProgram => ResourceManager.GetString("eventInfoType_ncSubProgram"),
        Lanlafen.DORSANEX.EventManager.EventInfoType.RapidTraverseOverride => ResourceManager.GetString("eventInfoType_rapidTraverseOverride"),
        Lanlafen.DORSANEX.EventManager.EventInfoType.SpindleLoad => ResourceManager.GetString("eventInfoType_spindleLoad"),
        Lanlafen.DORSANEX.EventManager.EventInfoType.SpindleOverride => ResourceManager.GetString("eventInfoType_spindleOverride"),
        Lanlafen.DORSANEX.EventManager.EventInfoType.SpindleSpeed => ResourceManager.GetString("eventInfoType_spindleSpeed"),
        Lanlafen.DORSANEX.EventManager.EventInfoType.Shared => ResourceManager.GetString("eventInfoType_shared"),
        Lanlafen.DORSANEX.EventManager.EventInfoType.Magazine => ResourceManager.GetString("eventInfoType_magazine"),
        Lanlafen.DORSANEX.EventManager.EventInfoType.MagazinePlace => ResourceManager.GetString("eventInfoType_magazinePlace"),
        Lanlafen.DORSANEX.EventManager.EventInfoType.ActiveTool => ResourceManager.GetString("eventInfoType_activeTool"),
        _ => type.ToString()
    };

    /// <summary>
    /// Twenty arms, from WorkCenterStates to JobOutputs. The plural member names carry into the
    /// keys, as in eventStateType_workCenterStates and eventStateType_stateCoverTypes, so the
    /// resource entries must use the plural too.
    /// </summary>
    public static string GetName(this EventStateType type) => type switch {
        EventStateType.WorkCenterStates => ResourceManager.GetString("eventStateType_workCenterStates"),
        EventStateType.ErrorMessages => ResourceManager.GetString("eventStateType_errorMessages"),
        EventStateType.ControlProgramExecution => ResourceManager.GetString("eventStateType_controlProgramExecution"),
        EventStateType.SubprogramExecution => ResourceManager.GetString("eventStateType_subprogramExecution"),
        EventStateType.MachineModes => ResourceManager.GetString("eventStateType_machineModes"),
        EventStateType.Maintenance => ResourceManager.GetString("eventStateType_maintenance"),
        EventStateType.Jobs => ResourceManager.GetString("eventStateType_jobs"),
        EventStateType.JobCycles => ResourceManager.GetString("eventStateType_jobCycles"),
        EventStateType.JobOperations => ResourceManager.GetString("eventStateType_jobOperations"),
        EventStateType.ServerStatus => ResourceManager.GetString("eventStateType_serverStatus"),
        EventStateType.ChannelStates => ResourceManager.GetString("eventStateType_channelStates"),
        EventStateType.Tickets => ResourceManager.GetString("eventStateType_tickets"),
        EventStateType.Foremen => ResourceManager.GetString("eventStateType_foremen"),
        EventStateType.PersonalShifts => ResourceManager.GetString("eventStateType_personalShifts"),
        EventStateType.Tools => ResourceManager.GetString("eventStateType_tools"),
        EventStateType.Signals => ResourceManager.GetString("eventStateType_signals"),
        EventStateType.ProductRelease => ResourceManager.GetString("eventStateType_productRelease"),
        EventStateType.ProgramUpload => ResourceManager.GetString("eventStateType_programUpload"),
        EventStateType.StateCoverTypes => ResourceManager.GetString("eventStateType_stateCoverTypes"),
        EventStateType.JobOutputs => ResourceManager.GetString("eventStateType_jobOutputs"),
        _ => type.ToString()
    };

    /// <summary>
    /// Ten formats. Only the first letter of each member is lowercased, so encoding names keep
    /// their capitals and digits. For example, PlainTextUTF8 reads fileFormat_plainTextUTF8 and
    /// PlainTextCp1251 reads fileFormat_plainTextCp1251.
    /// </summary>
    public static string GetName(this Lanlafen.DORSANEX.Contracts.FileFormat type) => type switch {
        Lanlafen.DORSANEX.Contracts.FileFormat.PlainText => ResourceManager.GetString("fileFormat_plainText"),
        Lanlafen.DORSANEX.Contracts.FileFormat.PlainTextUTF8 => ResourceManager.GetString("fileFormat_plainTextUTF8"),
        Lanlafen.DORSANEX.Contracts.FileFormat.PlainTextAscii => ResourceManager.GetString("fileFormat_plainTextAscii"),
        Lanlafen.DORSANEX.Contracts.FileFormat.PlainTextCp1251 => ResourceManager.GetString("fileFormat_plainTextCp1251"),
        Lanlafen.DORSANEX.Contracts.FileFormat.PlainTextCp866 => ResourceManager.GetString("fileFormat_plainTextCp866"),
        Lanlafen.DORSANEX.Contracts.FileFormat.PlainTextKoi8r => ResourceManager.GetString("fileFormat_plainTextKoi8r"),
        Lanlafen.DORSANEX.Contracts.FileFormat.Mazatrol => ResourceManager.GetString("fileFormat_mazatrol"),
        Lanlafen.DORSANEX.Contracts.FileFormat.PlainTextUTF16 => ResourceManager.GetString("fileFormat_plainTextUTF16"),
        Lanlafen.DORSANEX.Contracts.FileFormat.PlainTextUTF32 => ResourceManager.GetString("fileFormat_plainTextUTF32"),
        Lanlafen.DORSANEX.Contracts.FileFormat.DornierXml => ResourceManager.GetString("fileFormat_dornierXml"),
        _ => type.ToString()
    };

    /// <summary>
    /// Fourteen value types. The U-prefixed members lower only the U, so UShort, UInt and ULong
    /// read indicatorValueType_uShort, _uInt and _uLong. Unknown has its own
    /// indicatorValueType_unknown key.
    /// </summary>
    public static string GetName(this IndicatorValueType type) => type switch {
        IndicatorValueType.Unknown => ResourceManager.GetString("indicatorValueType_unknown"),
        IndicatorValueType.Int => ResourceManager.GetString("indicatorValueType_int"),
        IndicatorValueType.Long => ResourceManager.GetString("indicatorValueType_long"),
        IndicatorValueType.Float => ResourceManager.GetString("indicatorValueType_float"),
        IndicatorValueType.Double => ResourceManager.GetString("indicatorValueType_double"),
        IndicatorValueType.Char => ResourceManager.GetString("indicatorValueType_char"),
        IndicatorValueType.String => ResourceManager.GetString("indicatorValueType_string"),
        IndicatorValueType.Bool => ResourceManager.GetString("indicatorValueType_bool"),
        IndicatorValueType.Short => ResourceManager.GetString("indicatorValueType_short"),
        IndicatorValueType.Byte => ResourceManager.GetString("indicatorValueType_byte"),
        IndicatorValueType.Decimal => ResourceManager.GetString("indicatorValueType_decimal"),
        IndicatorValueType.UShort => ResourceManager.GetString("indicatorValueType_uShort"),
        IndicatorValueType.UInt => ResourceManager.GetString("indicatorValueType_uInt"),
        IndicatorValueType.ULong => ResourceManager.GetString("indicatorValueType_uLong"),
        _ => type.ToString()
    };

    /// <summary>
    /// Four statuses, New, Scheduled, Started and Completed, each read from a jobStatus_ key.
    /// </summary>
    public static string GetName(this JobStatus type) => type switch {
        JobStatus.New => ResourceManager.GetString("jobStatus_new"),
        JobStatus.Scheduled => ResourceManager.GetString("jobStatus_scheduled"),
        JobStatus.Started => ResourceManager.GetString("jobStatus_started"),
        JobStatus.Completed => ResourceManager.GetString("jobStatus_completed"),
        _ => type.ToString()
    };

    /// <summary>
    /// Six states, from New to Obsolete. PendingValid reads lifeCycleState_pendingValid.
    /// </summary>
    public static string GetName(this LifeCycleState type) => type switch {
        LifeCycleState.New => ResourceManager.GetString("lifeCycleState_new"),
        LifeCycleState.Valid => ResourceManager.GetString("lifeCycleState_valid"),
        LifeCycleState.Invalid => ResourceManager.GetString("lifeCycleState_invalid"),
        LifeCycleState.PendingValid => ResourceManager.GetString("lifeCycleState_pendingValid"),
        LifeCycleState.Changing => ResourceManager.GetString("lifeCycleState_changing"),
        LifeCycleState.Obsolete => ResourceManager.GetString("lifeCycleState_obsolete"),
        _ => type.ToString()
    };

    /// <summary>
    /// Five members, named through the full namespace. Accident and Info also appear in other enums
    /// in this class, but each enum has its own key prefix, so every enum needs its own resource
    /// entry even when the member names match.
    /// </summary>
    public static string GetName(this Lanlafen.DORSANEX.Contracts.MachineMessageType type) => type switch {
        Lanlafen.DORSANEX.Contracts.MachineMessageType.Undefined => ResourceManager.GetString("machineMessageType_undefined"),
        Lanlafen.DORSANEX.Contracts.MachineMessageType.Error => ResourceManager.GetString("machineMessageType_error"),
        Lanlafen.DORSANEX.Contracts.MachineMessageType.Accident => ResourceManager.GetString("machineMessageType_accident"),
        Lanlafen.DORSANEX.Contracts.MachineMessageType.Warning => ResourceManager.GetString("machineMessageType_warning"),
        Lanlafen.DORSANEX.Contracts.MachineMessageType.Info => ResourceManager.GetString("machineMessageType_info"),
        _ => type.ToString()
    };

    /// <summary>
    /// Twenty-four modes, named through the full namespace. MDI is lowercased entirely to
    /// machineMode_mdi, while AutomaticWithM1 keeps its digit and capital as
    /// machineMode_automaticWithM1. Idle here reads machineMode_idle, which is a different key from
    /// the Idle of MachineProgramStatus.
    /// </summary>
    public static string GetName(this Lanlafen.DORSANEX.Contracts.MachineMode type) => type switch {
        Lanlafen.DORSANEX.Contracts.MachineMode.Undefined => ResourceManager.GetString("machineMode_undefined"),
        Lanlafen.DORSANEX.Contracts.MachineMode.Manual => ResourceManager.GetString("machineMode_manual"),
        Lanlafen.DORSANEX.Contracts.MachineMode.MDI => ResourceManager.GetString("machineMode_mdi"),
        Lanlafen.DORSANEX.Contracts.MachineMode.Reference => ResourceManager.GetString("machineMode_reference"),
        Lanlafen.DORSANEX.Contracts.MachineMode.Single => ResourceManager.GetString("machineMode_single"),
        Lanlafen.DORSANEX.Contracts.MachineMode.Automatic => ResourceManager.GetString("machineMode_automatic"),
        Lanlafen.DORSANEX.Contracts.MachineMode.Handle => ResourceManager.GetString("machineMode_handle"),
        Lanlafen.DORSANEX.Contracts.MachineMode.Memory => ResourceManager.GetString("machineMode_memory"),
        Lanlafen.DORSANEX.Contracts.MachineMode.Remote => ResourceManager.GetString("machineMode_remote"),
        Lanlafen.DORSANEX.Contracts.MachineMode.Incremental => ResourceManager.GetString("machineMode_incremental"),
        Lanlafen.DORSANEX.Contracts.MachineMode.Jog => ResourceManager.GetString("machineMode_jog"),
        Lanlafen.DORSANEX.Contracts.MachineMode.DryRun => ResourceManager.GetString("machineMode_dryRun"),
        Lanlafen.DORSANEX.Contracts.MachineMode.MachineLock => ResourceManager.GetString("machineMode_machineLock"),
        Lanlafen.DORSANEX.Contracts.MachineMode.TeachIn => ResourceManager.GetString("machineMode_teachIn"),
        Lanlafen.DORSANEX.Contracts.MachineMode.Edit => ResourceManager.GetString("machineMode_edit"),
        Lanlafen.DORSANEX.Contracts.MachineMode.TeachInJog => ResourceManager.GetString("machineMode_teachInJog"),
        Lanlafen.DORSANEX.Contracts.MachineMode.TeachInHandle => ResourceManager.GetString("machineMode_teachInHandle"),
        Lanlafen.DORSANEX.Contracts.MachineMode.RefToZero => ResourceManager.GetString("machineMode_refToZero"),
        Lanlafen.DORSANEX.Contracts.MachineMode.RefToPoint => ResourceManager.GetString("machineMode_refToPoint"),
        Lanlafen.DORSANEX.Contracts.MachineMode.SkipFrameAutomatic => ResourceManager.GetString("machineMode_skipFrameAutomatic"),
        Lanlafen.DORSANEX.Contracts.MachineMode.RapidAutomatic => ResourceManager.GetString("machineMode_rapidAutomatic"),
        Lanlafen.DORSANEX.Contracts.MachineMode.AutomaticWithM1 => ResourceManager.GetString("machineMode_automaticWithM1"),
        Lanlafen.DORSANEX.Contracts.MachineMode.Diagnostic => ResourceManager.GetString("machineMode_diagnostic"),
        Lanlafen.DORSANEX.Contracts.MachineMode.Idle => ResourceManager.GetString("machineMode_idle"),
        _ => type.ToString()
    };

    /// <summary>
    /// Six statuses. Idle reads machineProgramStatus_idle, so the same member name can show
    /// different text in different enums, depending on each key's resource value.
    /// </summary>
    public static string GetName(this Lanlafen.DORSANEX.Contracts.MachineProgramStatus type) => type switch {
        Lanlafen.DORSANEX.Contracts.MachineProgramStatus.Undefined => ResourceManager.GetString("machineProgramStatus_undefined"),
        Lanlafen.DORSANEX.Contracts.MachineProgramStatus.Complete => ResourceManager.GetString("machineProgramStatus_complete"),
        Lanlafen.DORSANEX.Contracts.MachineProgramStatus.Cancel => ResourceManager.GetString("machineProgramStatus_cancel"),
        Lanlafen.DORSANEX.Contracts.MachineProgramStatus.Running => ResourceManager.GetString("machineProgramStatus_running"),
        Lanlafen.DORSANEX.Contracts.MachineProgramStatus.Idle => ResourceManager.GetString("machineProgramStatus_idle"),
        Lanlafen.DORSANEX.Contracts.MachineProgramStatus.Waiting => ResourceManager.GetString("machineProgramStatus_waiting"),
        _ => type.ToString()
    };

    /// <summary>
    /// Six state types, from Undefined to SwitchedOff, named through the full namespace.
    /// </summary>
    public static string GetName(this Lanlafen.DORSANEX.Contracts.MachineStateType type) => type switch {
        Lanlafen.DORSANEX.Contracts.MachineStateType.Undefined => ResourceManager.GetString("machineStateType_undefined"),
        Lanlafen.DORSANEX.Contracts.MachineStateType.Production => ResourceManager.GetString("machineStateType_production"),
        Lanlafen.DORSANEX.Contracts.MachineStateType.EmergencyStop => ResourceManager.GetString("machineStateType_emergencyStop"),
        Lanlafen.DORSANEX.Contracts.MachineStateType.Adjustment => ResourceManager.GetString("machineStateType_adjustment"),
        Lanlafen.DORSANEX.Contracts.MachineStateType.SwitchedOn => ResourceManager.GetString("machineStateType_switchedOn"),
        Lanlafen.DORSANEX.Contracts.MachineStateType.SwitchedOff => ResourceManager.GetString("machineStateType_switchedOff"),
        _ => type.ToString()
    };
    
    /// <summary>
    /// Two modes, Automatic and Manual. Any other value shows as ToString text.
    /// </summary>
    public static string GetName(this MaintenancePeriodMode type) => type switch {
        MaintenancePeriodMode.Automatic => ResourceManager.GetString("maintenancePeriodMode_automatic"),
        MaintenancePeriodMode.Manual => ResourceManager.GetString("maintenancePeriodMode_manual"),
        _ => type.ToString()
    };

    /// <summary>
    /// Four rule types. The Maintenance member reads maintenanceRuleType_maintenance, which is
    /// separate from the maintenance keys of the other enums.
    /// </summary>
    public static string GetName(this MaintenanceRuleType type) => type switch {
        MaintenanceRuleType.Major => ResourceManager.GetString("maintenanceRuleType_major"),
        MaintenanceRuleType.Medium => ResourceManager.GetString("maintenanceRuleType_medium"),
        MaintenanceRuleType.Current => ResourceManager.GetString("maintenanceRuleType_current"),
        MaintenanceRuleType.Maintenance => ResourceManager.GetString("maintenanceRuleType_maintenance"),
        _ => type.ToString()
    };

    /// <summary>
    /// Three maintenance kinds. NotPlanned reads maintenanceType_notPlanned.
    /// </summary>
    public static string GetName(this MaintenanceType type) => type switch {
        MaintenanceType.Planned => ResourceManager.GetString("maintenanceType_planned"),
        MaintenanceType.NotPlanned => ResourceManager.GetString("maintenanceType_notPlanned"),
        MaintenanceType.Accident => ResourceManager.GetString("maintenanceType_accident"),
        _ => type.ToString()
    };
    
    /// <summary>
    /// The Unknown member maps to the key ending in "_unknown", not "_undefined", unlike the
    /// other enums in this file. The resource file must keep that key name.
    /// </summary>
    public static string GetName(this MessageTransportType type) => type switch {
        MessageTransportType.Unknown => ResourceManager.GetString("messageTransportType_unknown"),
        MessageTransportType.Sms => ResourceManager.GetString("messageTransportType_sms"),
        MessageTransportType.Email => ResourceManager.GetString("messageTransportType_email"),
        MessageTransportType.Telegram => ResourceManager.GetString("messageTransportType_telegram"),
        MessageTransportType.Web => ResourceManager.GetString("messageTransportType_web"),
        MessageTransportType.Yandex => ResourceManager.GetString("messageTransportType_yandex"),
        _ => type.ToString()
    };
    
    /// <summary>
    /// Only Accident and Info are localized. This overload takes the imported MessageType, which is
    /// a different parameter type from the aliased MessageTransportType, so the two overloads never
    /// compete for a call.
    /// </summary>
    public static string GetName(this MessageType type) => type switch {
        MessageType.Accident => ResourceManager.GetString("messageType_accident"),
        MessageType.Info => ResourceManager.GetString("messageType_info"),
        _ => type.ToString()
    };

    /// <summary>
    /// Four behaviours, from None to Product, named through the full namespace. NcProgram reads
    /// metatagBehaviour_ncProgram.
    /// </summary>
    public static string GetName(this Lanlafen.DORSANEX.Host.Contracts.MetatagBehaviour type) => type switch {
        Lanlafen.DORSANEX.Host.Contracts.MetatagBehaviour.None => ResourceManager.GetString("metatagBehaviour_none"),
        Lanlafen.DORSANEX.Host.Contracts.MetatagBehaviour.NcProgram => ResourceManager.GetString("metatagBehaviour_ncProgram"),
        Lanlafen.DORSANEX.Host.Contracts.MetatagBehaviour.Technology => ResourceManager.GetString("metatagBehaviour_technology"),
        Lanlafen.DORSANEX.Host.Contracts.MetatagBehaviour.Product => ResourceManager.GetString("metatagBehaviour_product"),
        _ => type.ToString()
    };

    /// <summary>
    /// Three statuses, Started, Completed and Suspended.
    /// </summary>
    public static string GetName(this OperationStatus type) => type switch {
        OperationStatus.Started => ResourceManager.GetString("operationStatus_started"),
        OperationStatus.Completed => ResourceManager.GetString("operationStatus_completed"),
        OperationStatus.Suspended => ResourceManager.GetString("operationStatus_suspended"),
        _ => type.ToString()
    };

    /// <summary>
    /// Four page types. Default is a declared member with the pageType_default key, so it does not
    /// go through the discard fallback.
    /// </summary>
    public static string GetName(this PageType type) => type switch {
        PageType.Default => ResourceManager.GetString("pageType_default"),
        PageType.Jobs => ResourceManager.GetString("pageType_jobs"),
        PageType.Dashboard => ResourceManager.GetString("pageType_dashboard"),
        PageType.Operator => ResourceManager.GetString("pageType_operator"),
        _ => type.ToString()
    };

    /// <summary>
    /// Six production types, named through the full namespace. ProductionWithAdjustment reads
    /// productionType_productionWithAdjustment.
    /// </summary>
    public static string GetName(this Lanlafen.DORSANEX.Host.Contracts.ProductionType type) => type switch {
        Lanlafen.DORSANEX.Host.Contracts.ProductionType.Undefined => ResourceManager.GetString("productionType_undefined"),
        Lanlafen.DORSANEX.Host.Contracts.ProductionType.Production => ResourceManager.GetString("productionType_production"),
        Lanlafen.DORSANEX.Host.Contracts.ProductionType.Adjustment => ResourceManager.GetString("productionType_adjustment"),
        Lanlafen.DORSANEX.Host.Contracts.ProductionType.Innovation => ResourceManager.GetString("productionType_innovation"),
        Lanlafen.DORSANEX.Host.Contracts.ProductionType.ProductionWithAdjustment => ResourceManager.GetString("productionType_productionWithAdjustment"),
        Lanlafen.DORSANEX.Host.Contracts.ProductionType.Maintenance => ResourceManager.GetString("productionType_maintenance"),
        _ => type.ToString()
    };

    /// <summary>
    /// Five lot statuses. Empty is a declared member with its own localized key, so it is not the
    /// same as an unknown value.
    /// </summary>
    public static string GetName(this ProductLineLotStatus type) => type switch {
        ProductLineLotStatus.Empty => ResourceManager.GetString("productLineLotStatus_empty"),
        ProductLineLotStatus.Processing => ResourceManager.GetString("productLineLotStatus_processing"),
        ProductLineLotStatus.Completed => ResourceManager.GetString("productLineLotStatus_completed"),
        ProductLineLotStatus.Failed => ResourceManager.GetString("productLineLotStatus_failed"),
        ProductLineLotStatus.SecondRun => ResourceManager.GetString("productLineLotStatus_secondRun"),
        _ => type.ToString()
    };

    /// <summary>
    /// Nine check results. The long member names become equally long keys, such as
    /// programTextCheckResult_versionOfControlProgramNotFoundOrFoundMany, and the resource entries
    /// must match them character for character.
    /// </summary>
    public static string GetName(this ProgramTextCheckResult type) => type switch {
        ProgramTextCheckResult.Undefined => ResourceManager.GetString("programTextCheckResult_undefined"),
        ProgramTextCheckResult.ProgramTextEquals => ResourceManager.GetString("programTextCheckResult_programTextEquals"),
        ProgramTextCheckResult.ProgramTextDiffers => ResourceManager.GetString("programTextCheckResult_programTextDiffers"),
        ProgramTextCheckResult.ErrorDownloadProgram => ResourceManager.GetString("programTextCheckResult_errorDownloadProgram"),
        ProgramTextCheckResult.ProgramTextDiffersInsignificantly => ResourceManager.GetString("programTextCheckResult_programTextDiffersInsignificantly"),
        ProgramTextCheckResult.VersionOfControlProgramNotFoundOrFoundMany => ResourceManager.GetString("programTextCheckResult_versionOfControlProgramNotFoundOrFoundMany"),
        ProgramTextCheckResult.SomethingGoesWrong => ResourceManager.GetString("programTextCheckResult_somethingGoesWrong"),
        ProgramTextCheckResult.VersionOfControlProgramAmbiguity => ResourceManager.GetString("programTextCheckResult_versionOfControlProgramAmbiguity"),
        ProgramTextCheckResult.VersionOfControlProgramNotFound => ResourceManager.GetString("programTextCheckResult_versionOfControlProgramNotFound"),
        _ => type.ToString()
    };

    /// <summary>
    /// Three counting types, ByNorm, ByCounter and WithoutRelease.
    /// </summary>
    public static string GetName(this ReleaseCountingType type) => type switch {
        ReleaseCountingType.ByNorm => ResourceManager.GetString("releaseCountingType_byNorm"),
        ReleaseCountingType.ByCounter => ResourceManager.GetString("releaseCountingType_byCounter"),
        ReleaseCountingType.WithoutRelease => ResourceManager.GetString("releaseCountingType_withoutRelease"),
        _ => type.ToString()
    };
    
    /// <summary>
    /// Each arm is a constant pattern, so the order of the arms does not change the result. If two
    /// members shared one numeric value, the compiler would reject the later arm as already
    /// handled.
    /// </summary>
    public static string GetName(this RuleState type) => type switch {
        RuleState.On => ResourceManager.GetString("ruleState_on"),
        RuleState.Off => ResourceManager.GetString("ruleState_off"),
        RuleState.Undefined => ResourceManager.GetString("ruleState_undefined"),
        RuleState.NotSupportedEvent => ResourceManager.GetString("ruleState_notSupportedEvent"),
        _ => type.ToString()
    };

    /// <summary>
    /// Five statuses. PostponedHidden has its own key, separate from Postponed.
    /// </summary>
    public static string GetName(this SecondaryJobStatus type) => type switch {
        SecondaryJobStatus.None => ResourceManager.GetString("secondaryJobStatus_none"),
        SecondaryJobStatus.Paused => ResourceManager.GetString("secondaryJobStatus_paused"),
        SecondaryJobStatus.Postponed => ResourceManager.GetString("secondaryJobStatus_postponed"),
        SecondaryJobStatus.Rescheduled => ResourceManager.GetString("secondaryJobStatus_rescheduled"),
        SecondaryJobStatus.PostponedHidden => ResourceManager.GetString("secondaryJobStatus_postponedHidden"),
        _ => type.ToString()
    };

    /// <summary>
    /// Two statuses, Offline and Online, named through the full namespace.
    /// </summary>
    public static string GetName(this Lanlafen.DORSANEX.Contracts.ServerStatusType type) => type switch {
        Lanlafen.DORSANEX.Contracts.ServerStatusType.Offline => ResourceManager.GetString("serverStatusType_offline"),
        Lanlafen.DORSANEX.Contracts.ServerStatusType.Online => ResourceManager.GetString("serverStatusType_online"),
        _ => type.ToString()
    };
    
    /// <summary>
    /// Two sources, EventInfo and Timer.
    /// </summary>
    public static string GetName(this SignalFireSource type) => type switch {
        SignalFireSource.EventInfo => ResourceManager.GetString("signalFireSource_eventInfo"),
        SignalFireSource.Timer => ResourceManager.GetString("signalFireSource_timer"),
        _ => type.ToString()
    };

    /// <summary>
    /// Four cover types, from Undefined to Adjustment.
    /// </summary>
    public static string GetName(this StateCoverType type) => type switch {
        StateCoverType.Undefined => ResourceManager.GetString("stateCoverType_undefined"),
        StateCoverType.Innovation => ResourceManager.GetString("stateCoverType_innovation"),
        StateCoverType.Maintenance => ResourceManager.GetString("stateCoverType_maintenance"),
        StateCoverType.Adjustment => ResourceManager.GetString("stateCoverType_adjustment"),
        _ => type.ToString()
    };

    /// <summary>
    /// Two values. NotActive reads status_notActive.
    /// </summary>
    public static string GetName(this Status type) => type switch {
        Status.NotActive => ResourceManager.GetString("status_notActive"),
        Status.Active => ResourceManager.GetString("status_active"),
        _ => type.ToString()
    };

    /// <summary>
    /// Nine system-defined reasons. Break, BreakBetweenShifts and the Short-prefixed members each
    /// have their own key, so the text for one never stands in for another.
    /// </summary>
    public static string GetName(this SystemDefinedReasonOfDowntime type) => type switch {
        SystemDefinedReasonOfDowntime.Default => ResourceManager.GetString("systemDefinedReasonOfDowntime_default"),
        SystemDefinedReasonOfDowntime.Maintenance => ResourceManager.GetString("systemDefinedReasonOfDowntime_maintenance"),
        SystemDefinedReasonOfDowntime.Break => ResourceManager.GetString("systemDefinedReasonOfDowntime_break"),
        SystemDefinedReasonOfDowntime.Adjustment => ResourceManager.GetString("systemDefinedReasonOfDowntime_adjustment"),
        SystemDefinedReasonOfDowntime.ShortDowntime => ResourceManager.GetString("systemDefinedReasonOfDowntime_shortDowntime"),
        SystemDefinedReasonOfDowntime.ShortAdjustment => ResourceManager.GetString("systemDefinedReasonOfDowntime_shortAdjustment"),
        SystemDefinedReasonOfDowntime.BreakBetweenShifts => ResourceManager.GetString("systemDefinedReasonOfDowntime_breakBetweenShifts"),
        SystemDefinedReasonOfDowntime.Innovation => ResourceManager.GetString("systemDefinedReasonOfDowntime_innovation"),
        SystemDefinedReasonOfDowntime.ShortEmergencyStop => ResourceManager.GetString("systemDefinedReasonOfDowntime_shortEmergencyStop"),
        _ => type.ToString()
    };

    /// <summary>
    /// Five operation types, from Prepare to Final. PreparePiece, MainPiece and FinalPiece each
    /// read their own key.
    /// </summary>
    public static string GetName(this TechnologyOperationType type) => type switch {
        TechnologyOperationType.Prepare => ResourceManager.GetString("technologyOperationType_prepare"),
        TechnologyOperationType.PreparePiece => ResourceManager.GetString("technologyOperationType_preparePiece"),
        TechnologyOperationType.MainPiece => ResourceManager.GetString("technologyOperationType_mainPiece"),
        TechnologyOperationType.FinalPiece => ResourceManager.GetString("technologyOperationType_finalPiece"),
        TechnologyOperationType.Final => ResourceManager.GetString("technologyOperationType_final"),
        _ => type.ToString()
    };

    /// <summary>
    /// Six severities, from Undefined to Disaster.
    /// </summary>
    public static string GetName(this ThresholdSeverity type) => type switch {
        ThresholdSeverity.Undefined => ResourceManager.GetString("thresholdSeverity_undefined"),
        ThresholdSeverity.Information => ResourceManager.GetString("thresholdSeverity_information"),
        ThresholdSeverity.Warning => ResourceManager.GetString("thresholdSeverity_warning"),
        ThresholdSeverity.Average => ResourceManager.GetString("thresholdSeverity_average"),
        ThresholdSeverity.High => ResourceManager.GetString("thresholdSeverity_high"),
        ThresholdSeverity.Disaster => ResourceManager.GetString("thresholdSeverity_disaster"),
        _ => type.ToString()
    };

    /// <summary>
    /// Ten ticket stages, from New to Cancelled. Each stage, such as AssignedToExecutor, reads its
    /// own ticketStageType_ key.
    /// </summary>
    public static string GetName(this TicketStageType type) => type switch {
        TicketStageType.New => ResourceManager.GetString("ticketStageType_new"),
        TicketStageType.AssignedToExecutor => ResourceManager.GetString("ticketStageType_assignedToExecutor"),
        TicketStageType.AcceptedByExecutor => ResourceManager.GetString("ticketStageType_acceptedByExecutor"),
        TicketStageType.ExecutionImpossible => ResourceManager.GetString("ticketStageType_executionImpossible"),
        TicketStageType.ExecutionRefused => ResourceManager.GetString("ticketStageType_executionRefused"),
        TicketStageType.Executing => ResourceManager.GetString("ticketStageType_executing"),
        TicketStageType.CompletedByExecutor => ResourceManager.GetString("ticketStageType_completedByExecutor"),
        TicketStageType.AcceptedByAuthor => ResourceManager.GetString("ticketStageType_acceptedByAuthor"),
        TicketStageType.RefusedByAuthor => ResourceManager.GetString("ticketStageType_refusedByAuthor"),
        TicketStageType.Cancelled => ResourceManager.GetString("ticketStageType_cancelled"),
        _ => type.ToString()
    };

    /// <summary>
    /// Nine named members. Unlike every other overload here, the discard does not return ToString:
    /// any value that equals none of the named members goes to GetCombinedToolStateName, which
    /// tries to read it as a combination of members.
    /// </summary>
    public static string GetName(this Lanlafen.DORSANEX.Contracts.ToolState type) => type switch {
        Lanlafen.DORSANEX.Contracts.ToolState.Undefined => ResourceManager.GetString("toolState_undefined"),
        Lanlafen.DORSANEX.Contracts.ToolState.ActiveTool => ResourceManager.GetString("toolState_activeTool"),
        Lanlafen.DORSANEX.Contracts.ToolState.Enabled => ResourceManager.GetString("toolState_enabled"),
        Lanlafen.DORSANEX.Contracts.ToolState.Disabled => ResourceManager.GetString("toolState_disabled"),
        Lanlafen.DORSANEX.Contracts.ToolState.Measured => ResourceManager.GetString("toolState_measured"),
        Lanlafen.DORSANEX.Contracts.ToolState.PreWarningLimitReached => ResourceManager.GetString("toolState_preWarningLimitReached"),
        Lanlafen.DORSANEX.Contracts.ToolState.ToolBeingChanged => ResourceManager.GetString("toolState_toolBeingChanged"),
        Lanlafen.DORSANEX.Contracts.ToolState.FixedLocationCoded => ResourceManager.GetString("toolState_fixedLocationCoded"),
        Lanlafen.DORSANEX.Contracts.ToolState.ToolWasInUse => ResourceManager.GetString("toolState_toolWasInUse"),
        _ => GetCombinedToolStateName(type)
    };
    
    /// <summary>
    /// Splits a value into the declared ToolState members whose bits are all set in it, and joins
    /// their localized names. It falls back to ToString when the split does not account for the
    /// whole value. Any member whose bits are all present is listed, so a member that is itself a
    /// combination of others would be listed alongside its parts.
    /// </summary>
    private static string GetCombinedToolStateName(Lanlafen.DORSANEX.Contracts.ToolState type) {
        // Starts as the full input value, and the bits of each matched member are cleared from it.
        // Whatever is left afterwards is the part of the value that no declared member covers.
        var reminder = type;
        // Collects the localized names in the order Enum.GetValues returns the members, which is
        // by their unsigned numeric value.
        var names = new List<string>();
        
        // Walks every declared member, so the result reflects the enum's current members without
        // any list kept here.
        foreach (var enumVal in Enum.GetValues<Lanlafen.DORSANEX.Contracts.ToolState>()) {
            // Undefined is skipped so it never joins the list. HasFlag is true only when all of a
            // member's bits are set in the input value.
            if (enumVal != Lanlafen.DORSANEX.Contracts.ToolState.Undefined && type.HasFlag(enumVal)) {
                // The matched member goes back through the typed GetName, so its text comes from
                // the same keys used for single values.
                names.Add(enumVal.GetName());
                // Clears that member's bits from the remainder. For example, an input of Enabled
                // combined with Measured matches both members, and after both are cleared the
                // remainder is zero.
                reminder &= ~enumVal;
            }
        }

        // If bits remain that no member covers, or no member matched at all, the whole value falls
        // back to ToString. Otherwise the names are joined with a comma and a space, so Enabled
        // plus Measured gives the two localized names in that form.
        return reminder != 0 || names.Count == 0 ? type.ToString() :  string.Join(", ", names);
    }

    /// <summary>
    /// Four states, On, Off, Undefined and Delayed, each read from a triggerState_ key.
    /// </summary>
    public static string GetName(this TriggerState type) => type switch {
        TriggerState.On => ResourceManager.GetString("triggerState_on"),
        TriggerState.Off => ResourceManager.GetString("triggerState_off"),
        TriggerState.Undefined => ResourceManager.GetString("triggerState_undefined"),
        TriggerState.Delayed => ResourceManager.GetString("triggerState_delayed"),
        _ => type.ToString()
    };
}
