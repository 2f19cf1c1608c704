/*
 * Data holder pairing an equipment item's id, name and driver identifier with its inventory
 * number.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public class EquipmentInventoryNumberModel
{
    public long Id { get; set; }
    public string Name { get; set; }
    public Guid DriverIdentifier { get; set; }
    public string InventoryNumber { get; set; }
}
