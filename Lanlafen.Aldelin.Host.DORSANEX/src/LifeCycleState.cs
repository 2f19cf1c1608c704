/*
 * Lifecycle states with explicit numbers, from New at zero to Obsolete at five.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public enum LifeCycleState
{
	New = 0,
	Valid = 1,
	Invalid = 2,
	PendingValid = 3,
	Changing = 4,
	Obsolete = 5,
}
