/*
 * Common fields of the chart segment types: an id, a start and an end that may be null.
 */
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX.Analitycs
{
  [JsonExcludeTypeInfo]
  public class GanttSegment
  {
    public long Id { get; set; }
    public DateTimeOffset Start { get; set; }
    public DateTimeOffset? End { get; set; }
  }
}
