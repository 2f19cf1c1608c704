/*
 * Rule states numbered from one, so zero has no member.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public enum RuleState
{
	On = 1,
	Off = 2,
	Undefined = 3,
	NotSupportedEvent = 4,
}
