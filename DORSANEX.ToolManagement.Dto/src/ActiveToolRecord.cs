/*
 * A record of which tool was in a given channel of a work center, from StartDate until an optional
 * EndDate.
 */
using DORSANEX.Core.Contracts;

namespace DORSANEX.ToolManagement.Dto;

public class ActiveToolRecord : IIdContainer
{
    public long Id { get; set; }

    public long WorkCenterId { get; set; }

    public long EquipmentToolDataId { get; set; }

    public int ChannelNumber { get; set; }

    public DateTimeOffset StartDate { get; set; }

    public DateTimeOffset? EndDate { get; set; }

    public int ToolNumber { get; set; }

    public string? ToolId { get; set; }

    public long? ToolInstanceId { get; set; }

    public string? ToolInstanceName { get; set; }

    public string? ToolName { get; set; }

    /// <summary>
    /// Compares only work center, channel, tool number and tool id, leaving out Id, the dates and
    /// the instance and name fields. Two records of the same tool in the same channel at different
    /// times therefore count as equal. other must not be null, since its members are read directly.
    /// </summary>
    public bool IsEqual(ActiveToolRecord other)
    {
        return WorkCenterId == other.WorkCenterId &&
               ChannelNumber == other.ChannelNumber &&
               ToolNumber == other.ToolNumber &&
               ToolId == other.ToolId;
    }
}
