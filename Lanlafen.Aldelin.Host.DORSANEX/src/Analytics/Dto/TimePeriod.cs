/*
 * A mutable pair of DateTimeOffset bounds that analytics requests and batch Gantt inputs use to
 * describe one period.
 */
using System;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX.Analytics.Dto
{
    /// <summary>
    /// The debugger shows both ends converted to local time; the stored offsets are not changed.
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("{Start.ToLocalTime()} - {End.ToLocalTime()}")]
    [JsonExcludeTypeInfo]
    public class TimePeriod
    {
        public DateTimeOffset Start { get; set; }
        public DateTimeOffset End { get; set; }

        /// <summary>
        /// Leaves Start and End at default(DateTimeOffset).
        /// </summary>
        public TimePeriod()
        {
        }

        /// <summary>
        /// Start is not checked against end, so either order is stored as given.
        /// </summary>
        public TimePeriod(DateTimeOffset start, DateTimeOffset end)
        {
            Start = start;
            End = end;
        }

        /// <summary>
        /// Allows tuple-style unpacking, for example var (start, end) = period.
        /// </summary>
        public void Deconstruct(out DateTimeOffset start, out DateTimeOffset end)
        {
            start = Start;
            end = End;
        }
    }
}
