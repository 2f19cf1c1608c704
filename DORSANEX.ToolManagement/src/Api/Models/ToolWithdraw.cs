/*
 * Request body for withdrawing a tool, carrying only the reason.
 */
namespace DORSANEX.ToolManagement.Api.Models;

public class ToolWithdraw
{
    public string Reason { get; set; }
}
