/*
 * Parses indicator contents of the form indicator(id, id, ...) and maps each work center to the
 * listed indicator it owns. The result is either a lookup map or a normalized content string.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace DORSANEX.Kpi.Runtime;

public static class BasicValueIndicatorsProcessor
{
    private static readonly char[] Separator = { ',' };

    public static Dictionary<long, long> BuildBasicValueIndicatorsMap(IndicatorItem[] indicatorItems, long[] workCenterIds, string content)
    {
        if (!content.StartsWith("indicator"))
        {
            throw new Exception("Expected 'indicator' prefix in 'content', but found " + content);
        }

        var indicatorIdsToMap = new HashSet<long>(content.Substring("indicator".Length).TrimStart('(').TrimEnd(')').Split(Separator, StringSplitOptions.RemoveEmptyEntries)
                .Select(indicatorIdStr => long.Parse(indicatorIdStr.Trim(), CultureInfo.InvariantCulture)));

        // A work center with no matching indicator maps to -1. SingleOrDefault throws if a center
        // owns two listed ids, and ToDictionary throws on duplicate work center ids.
        return workCenterIds.ToDictionary(workCenterId => workCenterId, workCenterId => indicatorItems.SingleOrDefault(indicator => indicator.OwnerId == workCenterId && indicatorIdsToMap.Contains(indicator.Id))?.Id
                                                                                        ?? -1);
    }

    public static string NormalizeBasicValueContent(IndicatorItem[] indicatorItems, long[] workCenterIds, string content)
    {
        var basicValueIndicatorsMap = BuildBasicValueIndicatorsMap(indicatorItems, workCenterIds, content);

        // Ids follow the order of workCenterIds: centers 7 and 8 mapped to 12 and -1 give
        // indicator(12,-1).
        return "indicator(" + string.Join(',', workCenterIds.Select(workCenterId => basicValueIndicatorsMap[workCenterId])) + ")";
    }
}
