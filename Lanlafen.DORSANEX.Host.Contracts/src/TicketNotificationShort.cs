/*
 * A notification reduced to its id and display text.
 */
using System.Text.Json.Serialization;

namespace Lanlafen.DORSANEX.Host.Contracts;

[JsonExcludeTypeInfo]
public class TicketNotificationShort
{
	public long Id { get; set; }

	public string Text { get; set; }
}
