/*
 * Whether a job pool is built from single pieces of equipment or from equipment groups.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public enum JobPoolCompositionType
{
	Equipment = 0,
	EquipmentGroup = 1,
}
