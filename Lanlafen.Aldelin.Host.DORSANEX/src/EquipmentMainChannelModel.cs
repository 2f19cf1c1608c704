/*
 * Equipment id, name, driver identifier and inventory number, plus the main channel number of its
 * driver.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public class EquipmentMainChannelModel
{
    public long Id { get; set; }
    public string Name { get; set; }
    public Guid DriverIdentifier { get; set; }
    public string InventoryNumber { get; set; }
    public int MainChannel { get; set; }
}
