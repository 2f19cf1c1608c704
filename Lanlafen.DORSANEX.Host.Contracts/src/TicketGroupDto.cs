/*
 * A ticket group with a name, an icon and an integer Index.
 */
using System.Text.Json.Serialization;

namespace Lanlafen.DORSANEX.Host.Contracts;

[JsonExcludeTypeInfo]
public class TicketGroupDto
{
	public long Id { get; set; }

	public string Name { get; set; }

	public string Icon { get; set; }

	public int Index { get; set; }
}
