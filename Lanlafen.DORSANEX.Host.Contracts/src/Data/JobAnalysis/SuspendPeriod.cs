/*
 * A suspension time span with its reason text and an optional comment; End is null when no end is
 * set.
 */
using System.Text.Json.Serialization;

namespace Lanlafen.DORSANEX.Host.Contracts.Data.JobAnalysis;

[JsonExcludeTypeInfo]
public class SuspendPeriod
{
	public long Id { get; set; }

	public DateTimeOffset Start { get; set; }

	public DateTimeOffset? End { get; set; }

	public string SuspendReason { get; set; }

	public string? Comment { get; set; }
}
