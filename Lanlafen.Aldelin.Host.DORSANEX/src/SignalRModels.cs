/*
 * Lightweight event payloads that implement ILighweightEventInfo. The maintenance and production
 * job payloads take their identity and times from a parent event and their content from a job, and
 * each provides a lazily created Empty instance built by a private constructor.
 * DonwtimeReasonForSignal carries a downtime name, status and operator comment and can be built
 * directly or from a MachineStateEventInfo. WorkCenterScheduleStateChanged returns fixed values
 * for the identity members and derives TimeStamp from EventStartTime. StateName is always the
 * class name.
 */
using System;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.EventManager;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Represents structure with information about maintenance activity with operator name
/// </summary>
[Title("Title_MaintenanceJob")]
public partial class MaintenanceForSignal : ILighweightEventInfo
{
    /// <summary>
    /// Created on first access to Empty and reused after that.
    /// </summary>
    private static MaintenanceForSignal? empty;
    /// <summary>
    /// Get structure in default value. All fields and properties equals:
    /// - all Guids = Empty;
    /// - all numbers = 0;
    /// - all strings = minimal size;
    /// - all DateTimeOffset? = default(DateTimeOffset?).
    /// </summary>
    public static MaintenanceForSignal Empty
    {
        get
        {
            return empty ??= new();
        }
    }
    public string StateName => nameof(MaintenanceForSignal);

    /// <summary>
    /// Throws for every name, so this type exposes no fields through name lookup.
    /// </summary>
    public object GetFieldValue(string fieldName)
    {
        throw new ArgumentOutOfRangeException(nameof(fieldName), fieldName, "Unknown field");
    }

    /// <summary>
    /// Type and Reason are not assigned here and keep their default values. All dates use
    /// DateTimeOffset.MinValue, and the operator names are empty strings.
    /// </summary>
    private MaintenanceForSignal()
    {
        DriverIdentifier = Guid.Empty;
        DriverStateIdentifier = Guid.Empty;
        Class = DriverDeviceClass.Production;
        Number = 0;
        TimeStamp = DateTimeOffset.MinValue;
        EventStartTime = DateTimeOffset.MinValue;
        EventEndTime = DateTimeOffset.MinValue;
        ExternalIdentifier = string.Empty;
        Description = string.Empty;
        Comment = string.Empty;
        Status = string.Empty;
        EquipmentName = string.Empty;
        ScheduledStart = default;
        ScheduledEnd = default;
        ActualStart = default;
        ActualEnd = default;
        StartOperator = "";
        EndOperator = "";
    }

    public MaintenanceForSignal(ILighweightEventInfo parentEvent, MaintenanceJob maintenance)   
    {

        // Identity and times come from the parent event. The state identifier is always
        // Guid.Empty, Number is always 0 and Class is always Production, whatever the parent has.
        DriverIdentifier = parentEvent.DriverIdentifier;
        DriverStateIdentifier = Guid.Empty;
        Class = DriverDeviceClass.Production;
        Number = 0;
        TimeStamp = parentEvent.TimeStamp;
        EventStartTime = parentEvent.EventStartTime;
        EventEndTime = parentEvent.EventEndTime;
        ExternalIdentifier = maintenance.ExternalIdentifier;
        Type = maintenance.Type.GetName();
        Reason = maintenance.Cause;
        Description = maintenance.Description;
        Comment = maintenance.Comment;
        Status=maintenance.Status.GetName();
        // EquipmentName becomes "" when there is no equipment, but the operator names below stay
        // null when there is no operator, unlike the "" used by Empty.
        EquipmentName = maintenance.Equipment?.Name ?? "";
        ScheduledStart = maintenance.PlannedStart;
        ScheduledEnd = maintenance.PlannedEnd;
        ActualStart = maintenance.ActualStart;
        ActualEnd = maintenance.ActualEnd;
        StartOperator = maintenance.StartOperator?.DisplayName;
        EndOperator = maintenance.EndOperator?.DisplayName;
    }
}

/// <summary>
/// Represents structure with information about production activity with operator name
/// </summary>
[Title("Title_ProductionJob")]
public partial class ProductionJobForSignal : ILighweightEventInfo
{
    /// <summary>
    /// Created on first access to Empty and reused after that.
    /// </summary>
    private static ProductionJobForSignal? empty;

    /// <summary>
    /// Get structure in default value. All fields and properties equals:
    /// - all Guids = Empty;
    /// - all numbers = 0;
    /// - all strings = minimal size;
    /// - all DateTimeOffset? = default(DateTimeOffset?).
    /// </summary>
    public static ProductionJobForSignal Empty 
    {
        get
        {
            return empty ??= new();
        }
    }

    public string StateName => nameof(ProductionJobForSignal);
    /// <summary>
    /// Throws for every name, so no field can be read by name.
    /// </summary>
    public object GetFieldValue(string fieldName)
    {
        throw new ArgumentOutOfRangeException(nameof(fieldName), fieldName, "Unknown field");
    }

    private ProductionJobForSignal()
    {
        DriverIdentifier = Guid.Empty;
        DriverStateIdentifier = Guid.Empty;
        Class = DriverDeviceClass.Production;
        Number = 0;
        TimeStamp = DateTimeOffset.MinValue;
        EventStartTime = DateTimeOffset.MinValue;
        EventEndTime = DateTimeOffset.MinValue;
        ExternalIdentifier = string.Empty;
        Description = string.Empty;
        Comment = string.Empty;
        // Order holds a fixed placeholder text instead of an empty string, so an empty payload
        // still shows a readable order.
        Order = "Нет активного заказа";
        BatchNumber = string.Empty;
        ProductCode = string.Empty;
        ProductName = string.Empty;
        TechnologyVersionName = string.Empty;
        TechnologyStage = string.Empty;
        ScheduledQuantity = 0;
        ProductionType = string.Empty;
        Status = string.Empty;
        EquipmentName = string.Empty;
        ScheduledStart = default;
        ScheduledEnd = default;
        ActualStart = default;
        ActualEnd = default;
        ActualAccepted = 0;
        ActualUndefined = 0;
        ActualRejected = 0;
        StartOperator = "";
        EndOperator = "";
    }

    /// <summary>
    /// Like the maintenance payload, this takes identity and times from the parent event and fixes
    /// the state identifier to Guid.Empty, Number to 0 and Class to Production.
    /// </summary>
    public ProductionJobForSignal(ILighweightEventInfo parentEvent, ProductionJob production)
    {
        DriverIdentifier = parentEvent.DriverIdentifier;
        DriverStateIdentifier = Guid.Empty;
        Class = DriverDeviceClass.Production;
        Number = 0;
        TimeStamp = parentEvent.TimeStamp;
        EventStartTime = parentEvent.EventStartTime;
        EventEndTime = parentEvent.EventEndTime;
        ExternalIdentifier = production.ExternalIdentifier;
        Description = production.Description;
        Comment = production.Comment;
        Order = production.Name;
        BatchNumber = production.BatchNumber;
        // When ProductVersion or TechnologyStage is missing, the product and technology fields
        // become "". TechnologyStage is the stage's Order number as text, so stage 3 gives "3".
        ProductCode = production.ProductVersion?.Product.Code ?? "";
        ProductName = production.ProductVersion?.Product.Name ?? "";
        TechnologyVersionName = production.TechnologyStage?.TechnologyVersion.Name ?? "";
        TechnologyStage = production.TechnologyStage?.Order.ToString() ?? "";
        ScheduledQuantity = production.PlannedCount;
        ProductionType = production.ProductionType.GetName();
        Status = production.Status.GetName();
        EquipmentName = production.Equipment?.Name ?? "";
        ScheduledStart = production.PlannedStart;
        ScheduledEnd = production.PlannedEnd;
        ActualStart = production.ActualStart;
        ActualEnd = production.ActualEnd;
        // When ActualQuantity is null, all three actual counts are 0.
        ActualAccepted = production.ActualQuantity?.Accepted ?? 0;
        ActualUndefined = production.ActualQuantity?.Undefined ?? 0;
        ActualRejected = production.ActualQuantity?.Rejected ?? 0;
        StartOperator = production.StartOperator?.DisplayName;
        EndOperator = production.EndOperator?.DisplayName;
    }
}
/// <summary>
/// Represents information for DonwtimeReason signal
/// </summary>
[Title("Title_DonwtimeReasonForSignal")]
public partial class DonwtimeReasonForSignal : ILighweightEventInfo
{
    public string StateName => nameof(DonwtimeReasonForSignal);
    /// <summary>
    /// Eleven names are readable. Any other name throws ArgumentOutOfRangeException.
    /// </summary>
    public object GetFieldValue(string fieldName)
    {
        return fieldName switch
        {
            nameof(DriverIdentifier) => DriverIdentifier,
            nameof(DriverStateIdentifier) => DriverStateIdentifier,
            nameof(TimeStamp) => TimeStamp,
            nameof(EventStartTime) => EventStartTime,
            nameof(EventEndTime) => EventEndTime,
            nameof(Number) => Number,
            nameof(Class) => Class,
            nameof(Name) => Name,
            nameof(SystemDefinedReasonOfDowntime) => SystemDefinedReasonOfDowntime,
            nameof(Status) => Status,
            nameof(OperatorComment) => OperatorComment,
            _ => throw new ArgumentOutOfRangeException(nameof(fieldName), fieldName, "Unknown field"),
        };
    }

    /// <summary>
    /// fireTime becomes TimeStamp, separate from the event's start time.
    /// </summary>
    public DonwtimeReasonForSignal(Guid driverIdentifier, DriverDeviceClass deviceClass, int number, Guid driverStateIdentifier,
        string name, SystemDefinedReasonOfDowntime? systemDefinedReasonOfDowntime, DowntimeStatus status,
        DateTimeOffset fireTime, DateTimeOffset startTime, DateTimeOffset? endTime, string operatorComment)
    {
        DriverIdentifier = driverIdentifier;
        Class = deviceClass;
        Number = number;
        DriverStateIdentifier = driverStateIdentifier;
        Name = name;
        SystemDefinedReasonOfDowntime = systemDefinedReasonOfDowntime;
        Status = status;
        TimeStamp = fireTime;
        EventStartTime = startTime;
        EventEndTime = endTime;
        OperatorComment = operatorComment;
    }

    /// <summary>
    /// Passes default for the system-defined reason, so it is null, while identity, class, number
    /// and times are taken from the machine state event.
    /// </summary>
    public DonwtimeReasonForSignal(MachineStateEventInfo evtInfo, string name, DowntimeStatus status, string operatorComment) : this(
    evtInfo.DriverIdentifier, evtInfo.Class, evtInfo.Number, evtInfo.DriverStateIdentifier,
    name, default, status, evtInfo.TimeStamp, evtInfo.EventStartTime, evtInfo.EventEndTime, operatorComment)
    {
    }
}

/// <summary>
/// Represents structure with information about shift
/// </summary>
[Title("Title_EquipmentShiftStarted")]
public partial class WorkCenterScheduleStateChanged:ILighweightEventInfo
{
    /// <summary>
    /// Represents a shift or schedule state change for a work center.
    /// </summary>
    public string StateName => nameof(WorkCenterScheduleStateChanged);

    [Title("Title_EventIdentifier")]
    public Guid DriverStateIdentifier => Guid.Empty;

    [Title("Title_TimeStamp")]
    public DateTimeOffset TimeStamp => EventStartTime;

    [Title("Title_EndTime")]
    public DateTimeOffset? EventEndTime => default(DateTimeOffset?);

    [Title("Title_Number")]
    public int Number => 0;

    [Title("Title_Class")]
    public DriverDeviceClass Class => DriverDeviceClass.Idle;

    /// <summary>
    /// Ten names are readable, including WorkCenterId, IsWorkingTime and IsBreak. Any other name
    /// throws ArgumentOutOfRangeException.
    /// </summary>
    public object GetFieldValue(string fieldName)
    {
        return fieldName switch
        {
            nameof(WorkCenterId)=> WorkCenterId,
            nameof(DriverIdentifier) => DriverIdentifier,
            nameof(DriverStateIdentifier) => DriverStateIdentifier,
            nameof(TimeStamp) => TimeStamp,
            nameof(EventStartTime) => EventStartTime,
            nameof(EventEndTime) => EventEndTime,
            nameof(Number) => Number,
            nameof(Class) => Class,
            nameof(IsWorkingTime) => IsWorkingTime,
            nameof(IsBreak) => IsBreak,
            _ => throw new ArgumentOutOfRangeException(nameof(fieldName), fieldName, "Unknown field"),
        };
    }
}
