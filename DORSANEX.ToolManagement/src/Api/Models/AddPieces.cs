/*
 * Request body giving a reason and a count of pieces to add.
 */
namespace DORSANEX.ToolManagement.Api.Models;

public class AddPieces
{
    public string Reason { get; set; }

    public int PartsCount { get; set; }
}
