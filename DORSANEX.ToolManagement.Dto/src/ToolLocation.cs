/*
 * Tool movement history. A ToolAction records a user, time and reason for a tool, with optional
 * from and to location ids. A ToolLocation covers one tool from Start to an optional End and
 * points at its action through ActionId. Subclasses split locations into magazine, storage and
 * withdrawal kinds, and actions into move, registration and withdraw kinds.
 */
using DORSANEX.Core.Contracts;

namespace DORSANEX.ToolManagement.Dto;

public class ToolAction : IIdContainer
{
    public long Id { get; set; }

    public long ToolId { get; set; }

    public DateTimeOffset Timestamp { get; set; }

    public long UserId { get; set; }

    public string? Reason { get; set; }

    public long? ToolLocationFromId { get; set; }

    public long? ToolLocationToId { get; set; }
}

public class ToolLocation : IIdContainer
{
    public long Id { get; set; }

    public long ToolId { get; set; }

    public DateTimeOffset Start { get; set; }

    public DateTimeOffset? End { get; set; }

    public long ActionId { get; set; }
}

public class MagazineToolLocation : ToolLocation
{
    public long EquipmentId { get; set; }

    public int MagazineNumber { get; set; }

    public int MagazinePlaceNumber { get; set; }
}

public class StorageToolLocation : ToolLocation
{
    public long? StorageZoneId { get; set; }

    public long? StorageLocationId { get; set; }

    public long? StorageUnitId { get; set; }
}

/// <summary>
/// Adds no fields; the type alone marks the kind of location or action, as with the three action
/// classes below.
/// </summary>
public class WithdrawLocation : ToolLocation
{
}

public class ToolMoveAction : ToolAction
{

}
public class ToolRegistrationAction : ToolAction
{

}
public class ToolWithdrawAction : ToolAction
{

}
