/*
 * Request body for withdrawing pieces: reason, an address and the count.
 */
namespace DORSANEX.ToolManagement.Api.Models;

public class WithdrawPieces
{
    public string Reason { get; set; }
    public string Address { get; set; }

    public int PartsCount { get; set; }
}
