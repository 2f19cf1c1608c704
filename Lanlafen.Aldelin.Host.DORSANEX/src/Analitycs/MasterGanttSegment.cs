/*
 * A GanttSegment with an added UserName string, marked with JsonExcludeTypeInfo.
 */
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX.Analitycs;

[JsonExcludeTypeInfo]
public class MasterGanttSegment : GanttSegment
{
    public string UserName { get; set; }
}
