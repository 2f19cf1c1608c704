/*
 * A ticket type under a group and a source, with a name, an integer Index, a color and an optional
 * icon.
 */
using System.Text.Json.Serialization;

namespace Lanlafen.DORSANEX.Host.Contracts;

[JsonExcludeTypeInfo]
public class TicketTypeDto
{
	public long Id { get; set; }

	public long TicketGroupId { get; set; }

	public long TicketSourceId { get; set; }

	public string Name { get; set; }

	public int Index { get; set; }

	public string Color { get; set; }

	public string? Icon { get; set; }
}
