/*
 * The kind of job on an operator's equipment, with zero as Undefined.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public enum OperatorEquipmentJobDtoType
{
	Undefined = 0,
	Production = 1,
	Maintenance = 2,
}
