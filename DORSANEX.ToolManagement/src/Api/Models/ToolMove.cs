/*
 * Base request body for tool moves, carrying only the reason for the move.
 */
namespace DORSANEX.ToolManagement.Api.Models;

public class ToolMove
{
    public string Reason { get; set; }
}
