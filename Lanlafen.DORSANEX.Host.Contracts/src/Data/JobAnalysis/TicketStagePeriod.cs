/*
 * One stage span of a ticket and the user name attached to it; End may be null.
 */
using System.Text.Json.Serialization;

namespace Lanlafen.DORSANEX.Host.Contracts.Data.JobAnalysis;

[JsonExcludeTypeInfo]
public class TicketStagePeriod
{
	public long Id { get; set; }

	public DateTimeOffset Start { get; set; }

	public DateTimeOffset? End { get; set; }

	public TicketStageType StageType { get; set; }

	public string UserName { get; set; }
}
