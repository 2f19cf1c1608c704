/*
 * Decides how a value from an attached period is copied into a target period. The base resolver
 * writes the raw value under the supplied new key. The max-duration variant remembers, for each
 * target period and key, the longest overlap seen so far, and keeps the value from the attached
 * period with that overlap.
 */
using System;
using System.Collections.Generic;

namespace Lanlafen.Aldelin.Host.DORSANEX.Services.Segments.Segments
{
    public class PeriodContextAttachResolver
    {
        public virtual void Resolve(PeriodContext periodContext, PeriodContext attachedContext, KeyContext keyContext, string newKeyContextValue)
        {
            // T is inferred as object here, so the stored entry is a KeyContext<object>.
            periodContext.AddContext(newKeyContextValue, keyContext.Context);
        }
    }

    public class PeriodContextAttachMaxDurationResolver : PeriodContextAttachResolver
    {
        /// <summary>
        /// State persists across calls for the resolver's lifetime, keyed first by PeriodContext
        /// reference, since PeriodContext does not override Equals, and then by key.
        /// </summary>
        private readonly Dictionary<PeriodContext, Dictionary<string, TimeSpan>> durations = new Dictionary<PeriodContext, Dictionary<string, TimeSpan>>();
        private readonly DateTimeOffset alternateEndDate;

        public override void Resolve(PeriodContext periodContext, PeriodContext attachedContext, KeyContext keyContext, string newKeyContextValue)
        {
            if (!durations.TryGetValue(periodContext, out var keys))
            {
                keys = new Dictionary<string, TimeSpan>();
                durations.Add(periodContext, keys);
            }

            var trimmedAttachedContext = periodContext.Intersect(attachedContext);

            // The first time a key is seen for this period, its overlap and value are stored under
            // keyContext.Key rather than newKeyContextValue. Later calls replace both only for a
            // strictly longer overlap, so on a tie the first value stays. Example: overlaps of 2h,
            // 3h and then 1h leave the value from the 3h period.
            if (!keys.TryGetValue(keyContext.Key, out var duration))
            {
                // An open overlap is measured up to alternateEndDate.
                duration = trimmedAttachedContext.GetDuration(alternateEndDate);
                keys.Add(keyContext.Key, duration);

                periodContext.AddContext(keyContext.Key, attachedContext[keyContext.Key]);
            }

            if (duration < trimmedAttachedContext.GetDuration(alternateEndDate))
            {
                keys[keyContext.Key] = trimmedAttachedContext.GetDuration(alternateEndDate);
                periodContext.AddContext(keyContext.Key, attachedContext[keyContext.Key]);
            }
        }

        public PeriodContextAttachMaxDurationResolver(DateTimeOffset alternateEndDate)
        {
            this.alternateEndDate = alternateEndDate;
        }
    }
}
