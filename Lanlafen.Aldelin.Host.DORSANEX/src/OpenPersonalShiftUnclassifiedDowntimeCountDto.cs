/*
 * A shift's Id, work center, start time and count of unclassified downtimes; every property must
 * be set when the object is created.
 */
using System;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [JsonExcludeTypeInfo]
    public class OpenPersonalShiftUnclassifiedDowntimeCountDto
    {
        public required long Id { get; set; }
        public required IdNameModel WorkCenter { get; set; }
        public required DateTimeOffset ShiftStart { get; set; }
        public required int UnclassifiedDowntimesCount { get; set; }
    }
}
