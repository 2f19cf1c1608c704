/*
 * A ticket message with its timestamp, author summary and text.
 */
using System.Text.Json.Serialization;
using Lanlafen.DORSANEX.Host.Contracts.Data.User;

namespace Lanlafen.DORSANEX.Host.Contracts;

[JsonExcludeTypeInfo]
public class TicketMessageDto
{
	public long Id { get; set; }

	public DateTimeOffset Timestamp { get; set; }

	public UserShortDto Author { get; set; }

	public string Message { get; set; }
}
