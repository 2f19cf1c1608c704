/*
 * ToolWithdraw names a tool, reason and user for a write-off. WithdrawPieces names a tool, reason,
 * parts count and optional address.
 */
namespace DORSANEX.ToolManagement.Core.Models;

public class ToolWithdraw
{
    public long ToolId { get; set; }
    public string Reason { get; set; }
    public long UserId { get; set; }
}

public class WithdrawPieces 
{
    public long ToolId { get; set; }
    public string Reason { get; set; }
    public string? Address { get; set; }
    public int PartsCount { get; set; }
}
