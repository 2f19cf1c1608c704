/*
 * Operation status codes; Suspended is four, so two and three have no member.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public enum OperationStatus
{
	Started = 0,
	Completed = 1,
	Suspended = 4,
}
