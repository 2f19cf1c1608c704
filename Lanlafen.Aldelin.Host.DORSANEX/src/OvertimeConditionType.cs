/*
 * Whether any or all conditions must hold; the default of zero is Any.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public enum OvertimeConditionType
{
	Any = 0,
	All = 1,
}
