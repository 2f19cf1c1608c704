/*
 * Records a span of time under one named foreman, with an id, a start and an end that may be null.
 */
using System;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX.JobAnalyse
{
    [JsonExcludeTypeInfo]
    public class ForemanPeriod
    {
        public long Id { get; set; }
        public DateTimeOffset Start { get; set; }

        public DateTimeOffset? End { get; set; }
        public string ForemanName { get; set; }
    }
}
