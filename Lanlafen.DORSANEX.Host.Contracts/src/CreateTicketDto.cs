/*
 * Holds the equipment id, ticket type id and comment supplied for a new ticket.
 */
using System.Text.Json.Serialization;

namespace Lanlafen.DORSANEX.Host.Contracts;

[JsonExcludeTypeInfo]
public class CreateTicketDto
{
	public long EquipmentId { get; set; }

	public long TicketTypeId { get; set; }

	public string Comment { get; set; }
}
