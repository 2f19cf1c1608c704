/*
 * Contract for matching each work center id to one indicator id named in a content string.
 */
namespace DORSANEX.Kpi.Runtime
{
  public interface IWorkCenterIndicatorsMap
  {
    Dictionary<long, long> BuildMap (long[] workCenterIds, string content);
    string NormalizeContentOrder (long[] workCenterIds, string content);
  }
}
