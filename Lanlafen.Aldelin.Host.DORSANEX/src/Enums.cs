/*
 * Declares the enumerations shared across the host: shift, signal, trigger, threshold, ticket,
 * validation, widget and tree-view options, plus two enums shaped for XML serialization. Most are
 * plain value lists. The exceptions are members with explicit numbers, where gaps leave some
 * integers without a name, and one [Flags] enum whose members are meant to be combined bitwise.
 */
using System;
using System.Xml.Serialization;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public enum ShiftTargetStatus
    {
        /// <summary>
        /// Undefined is the first implicit member, so it equals 0 and is the value of a newly
        /// created field of this type.
        /// </summary>
        Undefined,
        Created,
        Scheduled,
        Started,
        Completed,
    }

    public enum SignalFireSource
    {
        /// <summary>
        /// Numbering starts at 1, so default(SignalFireSource) is 0, which matches no named member.
        /// The same holds for SignalState, TriggerRuleValueType, TriggerState, TicketStageType and
        /// WidgetType.
        /// </summary>
        EventInfo = 1,
        Timer = 2,
    }

    public enum SignalProviderType
    {
        ByServerStateName,
        ByRecordType,
    }

    public enum SignalState
    {
        On = 1,
        Off = 2,
    }

    public enum SignalTriggerRuleGroupCondition
    {
        Any,
        All,
    }

    public enum Signals2SourceType
    {
        Db,
        Url,
        Git,
        File,
    }

    public enum Signals2State
    {
        Ok,
        ErrorCompile,
        ErrorRunning,
        ErrorWorking,
    }

    public enum Signals2Type
    {
        CommonScript,
        Handler,
        Trigger,
    }

    public enum StateCoverType
    {
        Undefined,
        /// <summary>
        /// Only 0, 3, 5 and 7 have names here. For example, casting 4 to this type gives an unnamed
        /// value that a switch over the named members will not match.
        /// </summary>
        Innovation = 3,
        Maintenance = 5,
        Adjustment = 7,
    }

    public enum Status
    {
        NotActive,
        Active,
    }

    public enum SystemDefinedReasonOfDowntime
    {
        Default,
        Maintenance,
        Break,
        Adjustment,
        ShortDowntime,
        ShortAdjustment,
        BreakBetweenShifts,
        Innovation,
        ShortEmergencyStop,
    }

    public enum ThresholdSeverity
    {
        Undefined,
        Information,
        Warning,
        Average,
        High,
        Disaster,
    }

    public enum ThresholdType
    {
        Upper,
        Lower,
        Nominal,
    }

    public enum TicketHistoryItemType
    {
        Undefined,
        Message,
        Assignment,
        Stage,
    }

    public enum TicketStageType
    {
        New = 1,
        AssignedToExecutor = 2,
        AcceptedByExecutor = 3,
        ExecutionImpossible = 4,
        ExecutionRefused = 5,
        Executing = 6,
        CompletedByExecutor = 7,
        AcceptedByAuthor = 8,
        RefusedByAuthor = 9,
        Cancelled = 10,
    }

    /// <summary>
    /// Each member after Default is a separate bit, from 2 up to 512, and bit 1 is not used.
    /// Default (0) selects nothing, so HasFlag(Default) is true for every value.
    /// </summary>
    [Flags]
    public enum TreeViewItemsInclusion
    {
        Default = 0,
        Storage = 2,
        Modules = 4,
        Logs = 8,
        Indicators = 16,
        Operators = 32,
        Foremen = 64,
        MagazinesAndPlaces = 128,
        ConnectedEquipment = 256,
        DisconnectedEquipment = 512,
        /// <summary>
        /// 768 = 256 + 512, so this equals ConnectedEquipment | DisconnectedEquipment.
        /// HasFlag(AllEquipment) is true only when both bits are set.
        /// </summary>
        AllEquipment = 768,
    }

    public enum TriggerRuleValueType
    {
        String = 1,
        Number = 2,
        DateTime = 3,
        TimeSpan = 4,
        FloatNumber = 5,
    }

    public enum TriggerState
    {
        On = 1,
        Off = 2,
        Undefined = 3,
        Delayed = 4,
    }

    public enum Types
    {
        /// <summary>
        /// Members up to SnapshotData take the implicit values 0 to 5, and explicit numbering
        /// begins at DriverState. The integers 6, 10, 17 to 21, 23, 27 and 28 have no member.
        /// </summary>
        Undefinded,
        Server,
        Driver,
        Snapshot,
        Snapshots,
        SnapshotData,
        DriverState = 7,
        Trigger = 8,
        Drivers = 9,
        DriverStates = 11,
        StateTriggers = 12,
        Provider = 13,
        DriverStateData = 14,
        ServerTransports = 15,
        ServerTransport = 16,
        License = 22,
        Signal = 24,
        SignalTriggers = 25,
        SignalTrigger = 26,
        TimePeriods = 29,
        TimePeriod = 30,
        SignalCurrentState = 31,
        SignalLastFires = 32,
        TimeTrigger = 33,
        TimeTriggers = 34,
        SignalHandlers = 35,
        SignalHandler = 36,
        Loading = 37,
        Host = 38,
        ExternalInterface = 39,
        ExternalInterfaces = 40,
    }

    public enum ValidationResult
    {
        Valid,
        Unknown,
        Invalid,
    }

    public enum ValidationResultType
    {
        Normal,
        UnableToFindSpecifiedWorkCenter,
        UnableToFindActiveControlProgram,
        ParameterSetNotConfigured,
        MissingParameterValue,
        MissingParameterSetValues,
        ErrorEvaluatingExpression,
        Error,
    }

    public enum VersionsType
    {
        Main,
        Version,
        Versions,
        ControlProgram,
        Subprogram,
    }

    public enum WidgetType
    {
        OperationalStateDiagramByOne = 1,
        StatesBarChartByGroup = 2,
        ErrorLogging = 3,
        ProgramEventLogging = 4,
        ProgramEventCompletedChart = 5,
        PrecedentBarChart = 6,
        OperationalStateDiagramByGroup = 7,
        ProgramProcessingEvents = 8,
        MachineStateInfo = 9,
        MachineProgramProcessingInfo = 10,
        MachineProgramLoggingInfo = 11,
        MachineErrorLoggingInfo = 12,
        MachineIndicatorInfo = 13,
        MachineStatePieChart = 14,
        PercentageProductiveTimeProgramProcessingEvents = 15,
        /// <summary>
        /// The number 16 has no member in this enum.
        /// </summary>
        MachineDowntimeCategorizationChart = 17,
        MachineDowntimeCategorizationByEquipmentChart = 18,
        TimeLineEventDiagram = 19,
        Statistic = 20,
    }

    public enum WorkCenterGroupItemType
    {
        WorkCenter,
        WorkCenterGroup
    }

    /// <summary>
    /// XmlSerializer uses this name for the enum type in XML. Because each [XmlEnum] has no name
    /// argument, each member is written as its own identifier, such as "InProgress".
    /// </summary>
    [XmlType("dispatcherRecordStatus")]
    public enum XmlDispatcherRecordStatus
    {
        [XmlEnum] Open,
        [XmlEnum] InProgress,
        [XmlEnum] Cancel,
        [XmlEnum] Done,
        [XmlEnum] Approved,
    }

    /// <summary>
    /// As with the type above, XmlSerializer writes the type as "machineMessageType" and each
    /// member under its own name.
    /// </summary>
    [XmlType("machineMessageType")]
    public enum XmlMachineMessageType
    {
        [XmlEnum] Undefined,
        [XmlEnum] Error,
        [XmlEnum] Accident,
        [XmlEnum] Warning,
        [XmlEnum] Info,
    }
}
