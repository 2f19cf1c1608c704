/*
 * Pairs an Id and a MasterName with a start time and an optional end time.
 */
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX.JobAnalyse;

[JsonExcludeTypeInfo]
public class MasterPeriod
{
    public long Id { get; set; }
    public DateTimeOffset Start { get; set; }
    public DateTimeOffset? End { get; set; }
    public string MasterName { get; set; }
}
