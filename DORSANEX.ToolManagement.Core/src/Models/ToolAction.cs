/*
 * Records one action on a tool: its kind, time, acting user, optional reason, and the optional ids
 * of the location it came from and went to. ToolActionType lists the kinds, and zero means
 * Unknown.
 */
namespace DORSANEX.ToolManagement.Core.Models;

public class ToolAction
{
    public long Id { get; set; }
    public long ToolId { get; set; }
    public ToolActionType ToolActionType { get; set; }
    public DateTimeOffset Timestamp { get; set; }
    public long UserId { get; set; }
    public string? Reason { get; set; }
    public long? ToolLocationFromId { get; set; }
    public long? ToolLocationToId { get; set; }
}

public enum ToolActionType
{
    Unknown = 0,
    Register = 1, // Регистрация.
    Move = 2, // Перемещение.
    Withdraw = 3 // Списание.
} 
