/*
 * Holds an equipment item's id and name together with the id and name of its optional server.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public class EquipmentAndServerModel
{
    public long Id { get; set; }

    public string Name { get; set; }

    public long? ServerId { get; set; }

    public string ServerName { get; set; }
}
