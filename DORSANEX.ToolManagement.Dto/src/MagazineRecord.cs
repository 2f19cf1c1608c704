/*
 * Tool placement in machine magazines. MagazineRecord puts a tool number, tool id and optional
 * instance and type into one magazine place between StartDate and an optional EndDate.
 * ToolEdgeLife, ToolEdgeParams and ToolParams each refer back to one such record through
 * MagazineRecordId and carry their own Timestamp. Monitoring type and tool state are flag enums,
 * so a single value can hold several bits.
 */
using DORSANEX.Core.Contracts;

namespace DORSANEX.ToolManagement.Dto;

public class MagazineRecord : IIdContainer
{
    public long Id { get; set; }

    public long WorkCenterId { get; set; }

    public long EquipmentToolDataId { get; set; }

    public int PlaceNumber { get; set; }

    public int MagazineNumber { get; set; }

    public DateTimeOffset StartDate { get; set; }

    public DateTimeOffset? EndDate { get; set; }

    public int ToolNumber { get; set; }

    public string? ToolId { get; set; }

    public long? ToolInstanceId { get; set; }

    public string? ToolInstanceName { get; set; }
    
    public long? ToolTypeId { get; set; }

    public string? ToolTypeName { get; set; }

    /// <summary>
    /// Compares equipment tool data, place, magazine, tool number, tool id, instance id and tool
    /// type id. Id, WorkCenterId, the dates and the name fields are ignored. Nullable ids match
    /// when both are null. other must not be null.
    /// </summary>
    public bool IsEqual(MagazineRecord other)
    {
        return EquipmentToolDataId == other.EquipmentToolDataId &&
               PlaceNumber == other.PlaceNumber &&
               MagazineNumber == other.MagazineNumber &&
               ToolNumber == other.ToolNumber &&
               ToolId == other.ToolId &&
               ToolInstanceId == other.ToolInstanceId &&
               ToolTypeId == other.ToolTypeId;
    }
}

public class ToolEdgeLife : IIdContainer
{
    public long Id { get; set; }

    public long MagazineRecordId { get; set; }

    public long EdgeNumber { get; set; }

    public DateTimeOffset Timestamp { get; set; }

    public ToolMonitoringType MonitoringType { get; set; }

    public double PreWarning { get; set; }

    public double Remaining { get; set; }

    public double Desired { get; set; }
}

public class ToolEdgeParams : IIdContainer
{
    public long Id { get; set; }

    public long MagazineRecordId { get; set; }

    public int EdgeNumber { get; set; }

    public long EdgeType { get; set; }

    public DateTimeOffset Timestamp { get; set; }

    public long? ToolEdgeParametersPresetId { get; set; }

    public string? Parameters { get; set; }
}

/// <summary>
/// Powers of two, so monitoring kinds combine: ToolLife | EdgeWearLimit is 1 + 4 = 5. Disabled is
/// 0, and HasFlag(Disabled) is true for every value, so test for it with == instead.
/// </summary>
[Flags]
public enum ToolMonitoringType
{
    Disabled = 0,
    ToolLife = 1,
    NoOfWorkpieces = 2,
    EdgeWearLimit = 4,
    TotalOffsetWearLimit = 8
}

/// <summary>
/// Also bit flags: a state of 1 + 2 + 8 = 11 means ActiveTool, Enabled and Measured at once.
/// Undefined is 0, with no bit set.
/// </summary>
[Flags]
public enum ToolState
{
    Undefined = 0,
    ActiveTool = 1,
    Enabled = 2,
    Disabled = 4,
    Measured = 8,
    PreWarningLimitReached = 16,
    ToolBeingChanged = 32,
    FixedLocationCoded = 64,
    ToolWasInUse = 128
}

public class ToolParams : IIdContainer
{
    public long Id { get; set; }

    public long MagazineRecordId { get; set; }

    public DateTimeOffset Timestamp { get; set; }

    public ToolState State { get; set; }
}
