/*
 * Identifies one place in a tool magazine by equipment id, magazine number and place number.
 */
namespace DORSANEX.ToolManagement.Core.Models;

public class MagazineLocation
{
    public long EqupmentId { get; set; }
    public int MagazineNumber { get; set; }
    public int MagazinePlaceNumber { get; set; }
}
