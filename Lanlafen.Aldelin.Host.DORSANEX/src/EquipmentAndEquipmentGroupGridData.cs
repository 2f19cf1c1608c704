/*
 * Grid row holding an item's id, name, type, department name and group composition text.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public class EquipmentAndEquipmentGroupGridData
{
    public long Id { get; set; }

    public string ItemName { get; set; }

    public JobPoolCompositionType ItemType { get; set; }

    public string EquipmentDepartmentName { get; set; }

    public string EquipmentGroupComposition { get; set; }
}
