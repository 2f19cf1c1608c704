/*
 * Separates filter tree items from notification items; the values start at one.
 */
namespace Lanlafen.DORSANEX.Host.Contracts;

public enum TicketFilterTreeItemType
{
	Filter = 1,
	Notification = 2
}
