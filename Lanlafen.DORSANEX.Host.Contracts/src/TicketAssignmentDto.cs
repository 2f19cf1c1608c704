/*
 * Records which executor was assigned to a ticket and by whom, when that began, and when it ended
 * if an end is set.
 */
using System.Text.Json.Serialization;
using Lanlafen.DORSANEX.Host.Contracts.Data.User;

namespace Lanlafen.DORSANEX.Host.Contracts;

[JsonExcludeTypeInfo]
public class TicketAssignmentDto
{
	public long Id { get; set; }

	public UserShortDto Executor { get; set; }

	public UserShortDto AssignedBy { get; set; }

	public DateTimeOffset Start { get; set; }

	public DateTimeOffset? End { get; set; }
}
