/*
 * Maintenance kinds for XML, numbered from one, so zero has no member.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public enum MaintenanceTypeXml
{
	Planned = 1,
	NotPlanned = 2,
	Accident = 3,
}
