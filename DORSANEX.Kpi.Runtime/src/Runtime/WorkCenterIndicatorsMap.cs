/*
 * Matches work center ids to indicator ids listed in an "indicator(...)" string, using a
 * per-instance cache of each work center's indicator ids loaded from the API. BuildMap fills the
 * cache for unseen ids, then picks each work center's single listed indicator, or -1.
 * NormalizeContentOrder rewrites the string through BuildMap, one id per work center in the given
 * order.
 */
using System.Collections.Concurrent;
using System.Globalization;


namespace DORSANEX.Kpi.Runtime
{
  public class WorkCenterIndicatorsMap : IWorkCenterIndicatorsMap
  {
    private static readonly char[] Separator = new char[] { ',' };
    private readonly DorsanexApi dorsanexApi;
    private readonly ConcurrentDictionary<long, long[]> indicatorsByWorkCenterCache = new ();

    public WorkCenterIndicatorsMap (DorsanexApi dorsanexApi)
    {
      this.dorsanexApi = dorsanexApi;
    }

    private void UpdateCache (long[] workCenterIds)
    {
      // Only ids never loaded are fetched. A work center the API returns no indicators for gets no
      // entry, so it is fetched again on each call.
      long[] cacheMissWcIds = workCenterIds.Where (wcId => !indicatorsByWorkCenterCache.ContainsKey (wcId)).ToArray ();
      if (cacheMissWcIds.Length == 0)
        return;

      var indicators = dorsanexApi.GetWorkCenterIndicatorItemsAsync (cacheMissWcIds).GetAwaiter ().GetResult ();
      foreach (IGrouping<long, IndicatorItem> group in indicators.GroupBy (indicator => indicator.OwnerId))
      {
        var indicatorIds = group.Select (indicator => indicator.Id).ToArray ();
        indicatorsByWorkCenterCache[group.Key] = indicatorIds;
      }
    }

    public Dictionary<long, long> BuildMap (long[] workCenterIds, string content)
    {
      if (!content.StartsWith("indicator"))
        throw new Exception ($"Expected 'indicator' prefix in 'content', but found {content}");

      UpdateCache (workCenterIds);
      // For "indicator(3, 7)" this yields {3, 7}, and a non-numeric entry makes long.Parse throw.
      var indicatorIdsToMap = new HashSet<long> (
        content["indicator".Length..].TrimStart ('(').TrimEnd (')')
          .Split (Separator, StringSplitOptions.RemoveEmptyEntries)
          .Select (v => long.Parse (v.Trim (), CultureInfo.InvariantCulture)));
      var dict = new Dictionary<long, long>();
      foreach (var wcId in workCenterIds)
      {
        // SingleOrDefault(-1) gives -1 when none of the cached indicators is listed, and throws if
        // two are.
        if (indicatorsByWorkCenterCache.TryGetValue (wcId, out var cachedIndicators))
          dict[wcId] = cachedIndicators.Where (indicatorId => indicatorIdsToMap.Contains (indicatorId)).SingleOrDefault (-1);
        else
          dict[wcId] = -1;
      }

      return dict;
    }

    public string NormalizeContentOrder (long[] workCenterIds, string content)
    {
      if (!content.StartsWith("indicator"))
        throw new Exception ($"Expected 'indicator' prefix in 'content', but found {content}");
      var map = BuildMap(workCenterIds, content);
      // For ids {5, 9} mapped to 3 and -1, this returns "indicator(3,-1)".
      return $"indicator({string.Join (',', workCenterIds.Select (workCenterId => map[workCenterId]))})";
    }
  }
}
