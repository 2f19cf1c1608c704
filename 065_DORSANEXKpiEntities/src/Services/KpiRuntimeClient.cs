using DORSANEX.Core.DO;
using Lanlafen.Orm;
using DORSANEX.Kpi.Runtime;
using KpiValue = System.Double;

namespace DORSANEX.Kpi.Entities.Services;

/// <summary>
/// Holds a tag id; no members are shown that read it.
/// </summary>
internal class GroupingRequest : RequestBase
{
    private readonly long tagId;

    public GroupingRequest(long tagId)
    {
        this.tagId = tagId;
    }
}

internal class IntervalValue
{
    /// <summary>
    /// Length of time the value held.
    /// </summary>
    public TimeSpan Duration { get; init; }
    
    public KpiValue Value { get; init; }

    public long? Tag { get; init; }
}
