/*
 * Holds a named convee and the equipment belonging to it.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ConveeInfo
{
	public string Name { get; set; }

	public EquipmentIdent[] Equipments { get; set; }
}
