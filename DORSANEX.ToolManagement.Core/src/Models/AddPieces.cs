/*
 * Carries a request to add a count of parts to one tool, with a reason.
 */
using DORSANEX.ToolManagement.Dto;

namespace DORSANEX.ToolManagement.Core.Models;

public class AddPieces
{
    public long ToolId { get; set; }
    public string Reason { get; set; } = null!;
    public int PartsCount { get; set; }
}
