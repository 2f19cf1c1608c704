/*
 * Builds cache keys and splits a requested time range into ordered pieces that a caching context
 * can look up or load separately. Whole past days become day pieces, and the elapsed hours after
 * them become hour pieces. The part still running gets no cache slot. Start and End give a piece's
 * share of the request, while CacheStart and CacheEnd, when set, mark the full day or hour to
 * store.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.Linq;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Базовый функционал для кэширующих контекстов
    /// </summary>
    public static class CacheContextBase
    {
        /// <summary>
        /// Создает ключ кэширования
        /// </summary>
        public static string GetCacheKey<TKey>(TKey key, DateTimeOffset start, DateTimeOffset end)
            => $"{key}{start}{end}";

        /// <summary>
        /// Определяет части периода для поиска заранее кэшированных данных и повторного запроса для каждого промежутка
        /// </summary>
        public static List<CacheContextDatePeriod> GetCacheDatePeriods(DateTimeOffset start, DateTimeOffset end)
            => GetCacheDatePeriods(start, end, DateTimeOffset.Now);

        /// <summary>
        /// Определяет части периода для поиска заранее кэшированных данных и повторного запроса для каждого промежутка
        /// </summary>
        public static List<CacheContextDatePeriod> GetCacheDatePeriods(DateTimeOffset start, DateTimeOffset end, DateTimeOffset now)
        {
            start = start.ToLocalTime();
            end = end.ToLocalTime();
            var result = new List<CacheContextDatePeriod>();
            DateTimeOffset today = now.Date;
            DateTimeOffset startDate = start.Date;
            // Day pieces stop at today's midnight, and an earlier end still gets its whole last
            // day: for example, an end of yesterday 15:00 gives endDate = today 00:00.
            var endDate = end >= today ? today : end.Date.AddDays(1);

            for (var d = startDate; d < endDate; d = d.AddDays(1).Date)
            {
                DateTimeOffset dEnd = d.AddDays(1).Date;
                result.Add(new CacheContextDatePeriod
                {
                    Start = d,
                    End = dEnd,
                    CacheStart = d,
                    CacheEnd = dEnd
                });
            }

            // Hour pieces begin where the day pieces ended, or else at the top of start's hour,
            // and stop at end or now. Example: now 14:20, start yesterday 22:30, end 13:50 gives
            // one day piece for yesterday and cached hours from 00:00 to 14:00; the last hour is
            // then cut to 13:50 and the first piece is raised to 22:30.
            for (var d = start < endDate ? endDate : start.Date.AddHours(start.Hour); d < end && d < now; d = d.AddHours(1))
            {
                var dEnd = d.AddHours(1);

                if (dEnd < end)
                {
                    if (dEnd < now)
                    {
                        result.Add(new CacheContextDatePeriod
                        {
                            Start = d,
                            End = dEnd,
                            CacheStart = d,
                            CacheEnd = dEnd
                        });
                    }
                    else
                    {
                        // This hour reaches now but not end, so the piece runs to end without a
                        // cache slot; the next d is no longer before now, so the loop stops.
                        dEnd = end;
                        if (d < dEnd)
                        {
                            result.Add(new CacheContextDatePeriod
                            {
                                Start = d,
                                End = dEnd
                            });
                        }
                    }
                }
                else if (dEnd < now)
                {
                    // An hour that runs past end is still cached whole once it has fully elapsed;
                    // its End is cut back to end further down.
                    result.Add(new CacheContextDatePeriod
                    {
                        Start = d,
                        End = dEnd,
                        CacheStart = d,
                        CacheEnd = dEnd
                    });
                }
            }

            if (result.Any())
            {
                var last = result.Last();

                if (last.End < end)
                {
                    var lastPeriod = new CacheContextDatePeriod
                    {
                        Start = last.End,
                        End = end
                    };

                    // The tail piece gets a one-hour cache slot only if that hour has already
                    // passed.
                    if (last.End.AddHours(1) < now)
                    {
                        lastPeriod.CacheStart = last.End;
                        lastPeriod.CacheEnd = last.End.AddHours(1);
                    }

                    result.Add(lastPeriod);
                }
                else
                {
                    // Last and First return the stored instances, so these edits change the list
                    // entries, while CacheStart and CacheEnd keep the full day or hour.
                    last.End = end;
                }

                var first = result.First();
                if (first.Start < start)
                {
                    first.Start = start;
                }
            }
            else
            {
                // No day or elapsed hour fitted, for example when the range starts in a future
                // hour, so the whole range becomes one uncached piece.
                result.Add(new CacheContextDatePeriod
                {
                    Start = start,
                    End = end
                });
            }

            return result;
        }
    }
}
