/*
 * A time span tied to an operator name; End is null when no end is set.
 */
using System.Text.Json.Serialization;

namespace Lanlafen.DORSANEX.Host.Contracts.Data.JobAnalysis;

[JsonExcludeTypeInfo]
public class OperatorPeriod
{
	public long Id { get; set; }

	public DateTimeOffset Start { get; set; }

	public DateTimeOffset? End { get; set; }

	public string OperatorName { get; set; }
}
