/*
 * Describes a ticket over time: its id, start, an end that may be null, name, author name and
 * stage type.
 */
using System;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX.JobAnalyse
{
    [JsonExcludeTypeInfo]
    public class TicketPeriod
    {
        public long Id { get; set; }

        public DateTimeOffset Start { get; set; }
        public DateTimeOffset? End { get; set; }
        public string Name { get; set; }
        public string AuthorName { get; set; }
        public TicketStageType StageType { get; set; }
    }
}
