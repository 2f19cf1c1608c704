/*
 * A time span tied to a master name; End is null when no end is set.
 */
using System.Text.Json.Serialization;

namespace Lanlafen.DORSANEX.Host.Contracts.Data.JobAnalysis;

[JsonExcludeTypeInfo]
public class MasterPeriod
{
	public long Id { get; set; }

	public DateTimeOffset Start { get; set; }

	public DateTimeOffset? End { get; set; }

	public string MasterName { get; set; }
}
