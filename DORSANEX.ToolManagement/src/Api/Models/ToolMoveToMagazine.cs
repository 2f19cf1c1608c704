/*
 * Move request naming the target equipment, magazine and place number.
 */
namespace DORSANEX.ToolManagement.Api.Models;

public class ToolMoveToMagazine : ToolMove
{
    public long EquipmentId { get; set; }

    public int MagazineNumber { get; set; }

    public int MagazinePlaceNumber { get; set; }
}
