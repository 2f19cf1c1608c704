/*
 * Records one stage period of a ticket, with an id, a start, an end that may be null, the stage
 * type and a user's name.
 */
using System;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX.JobAnalyse
{
    [JsonExcludeTypeInfo]
    public class TicketStagePeriod
    {
        public long Id { get; set; }
        public DateTimeOffset Start { get; set; }

        public DateTimeOffset? End { get; set; }

        public TicketStageType StageType { get; set; }

        public string UserName { get; set; }
    }
}
