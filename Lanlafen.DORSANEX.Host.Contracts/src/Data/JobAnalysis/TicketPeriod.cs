/*
 * A named ticket time span carrying a stage type; End may be null.
 */
using System.Text.Json.Serialization;

namespace Lanlafen.DORSANEX.Host.Contracts.Data.JobAnalysis;

[JsonExcludeTypeInfo]
public class TicketPeriod
{
	public long Id { get; set; }

	public DateTimeOffset Start { get; set; }

	public DateTimeOffset? End { get; set; }

	public string Name { get; set; }

	public TicketStageType StageType { get; set; }
}
