/*
 * Comparison operators with fixed, non-consecutive codes; no member equals zero.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public enum RuleOperator
{
	Equal = 13,
	GreaterThan = 15,
	GreaterThanOrEqual = 16,
	LessThan = 20,
	LessThanOrEqual = 21,
	NotEqual = 35,
}
