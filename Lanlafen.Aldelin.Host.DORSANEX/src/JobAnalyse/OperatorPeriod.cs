/*
 * Records a span of time worked under one named operator, with an id, a start and an end that may
 * be null.
 */
using System;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX.JobAnalyse
{
    [JsonExcludeTypeInfo]
    public class OperatorPeriod
    {
        public long Id { get; set; }
        public DateTimeOffset Start { get; set; }

        public DateTimeOffset? End { get; set; }
        public string OperatorName { get; set; }
    }
}
