/*
 * Maintenance rule scale, numbered from Major at zero to Maintenance at three.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public enum MaintenanceRuleType
{
	Major = 0,
	Medium = 1,
	Current = 2,
	Maintenance = 3,
}
