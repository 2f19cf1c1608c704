/*
 * A named ticket source that belongs to a ticket group by id.
 */
using System.Text.Json.Serialization;

namespace Lanlafen.DORSANEX.Host.Contracts;

[JsonExcludeTypeInfo]
public class TicketSourceDto
{
	public long Id { get; set; }

	public long TicketGroupId { get; set; }

	public string Name { get; set; }
}
