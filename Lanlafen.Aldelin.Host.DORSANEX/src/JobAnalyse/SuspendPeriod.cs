/*
 * Records one suspension: its id, its start, an end that may be null, the name of the operator who
 * started it, the reason text and a comment.
 */
using System;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX.JobAnalyse
{
    [JsonExcludeTypeInfo]
    public class SuspendPeriod
    {
        public long Id { get; set; }

        public DateTimeOffset Start { get; set; }

        public DateTimeOffset? End { get; set; }

        public string StartOperatorName { get; set; }

        /// <summary>
        /// Причина приостановки.
        /// Пустая, если приостановка через кнопку.
        /// </summary>
        public string SuspendReason { get; set; }

        public string Comment { get; set; }
    }
}
