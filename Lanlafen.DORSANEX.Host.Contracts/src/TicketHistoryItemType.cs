/*
 * Kinds of ticket history entry; zero is Undefined, which is also the default of an unset value.
 */
namespace Lanlafen.DORSANEX.Host.Contracts;

public enum TicketHistoryItemType
{
	Undefined = 0,

	Message = 1,

	Assignment = 2,

	Stage = 3
}
