/*
 * Picks the first threshold a value breaches: upper limits from highest down, then lower limits
 * from lowest up, skipping any item without a value.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Lanlafen.Aldelin.Host.DORSANEX;

internal static class ThresholdService
{
    /// <summary>
    /// At equal values, non-tolerant items sort first. For example, value 100 with upper limits 120
    /// and 90 checks 120 first (100 &gt;= 120 fails), then 90, and returns 90; null means no limit
    /// was breached.
    /// </summary>
    internal static ThresholdItem Validate(decimal value, ThresholdItem[] thresholds) =>
        thresholds
            .Where(item => item.Value != null)
            .Where(item => item.Type == ThresholdType.Upper)
            .OrderByDescending(item => item.Value)
            .ThenBy(item => item.TolerantValue ? 1 : 0)
            .Concat(thresholds
                .Where(item => item.Value != null)
                .Where(item => item.Type == ThresholdType.Lower)
                .OrderBy(item => item.Value)
                .ThenBy(item => item.TolerantValue ? 1 : 0))
            .FirstOrDefault(item => rules[(item.Type, item.TolerantValue)](value, item.Value.Value));

    /// <summary>
    /// Tolerant limits compare strictly, while non-tolerant ones also count the limit itself as a
    /// breach.
    /// </summary>
    private static readonly Dictionary<(ThresholdType type, bool tolerant), Func<decimal, decimal, bool>> rules = new()
    {
        { (ThresholdType.Upper, true), (actual, limit) => actual > limit },
        { (ThresholdType.Upper, false), (actual, limit) => actual >= limit },
        { (ThresholdType.Lower, false), (actual, limit) => actual <= limit },
        { (ThresholdType.Lower, true), (actual, limit) => actual < limit },
    };
}
