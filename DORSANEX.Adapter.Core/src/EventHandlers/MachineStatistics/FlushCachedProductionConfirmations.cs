/*
 * Carries the timestamp of a request to flush cached production confirmations; ToString joins the
 * type name and timestamp with a pipe.
 */
using System;

namespace DORSANEX.Adapter.Core.EventHandlers.MachineStatistics
{
    public class FlushCachedProductionConfirmations
    {
        public DateTimeOffset TimeStamp { get; }

        public override string ToString() => $@"{nameof(FlushCachedProductionConfirmations)}|{TimeStamp}";

        public FlushCachedProductionConfirmations(DateTimeOffset timeStamp)
        {
            TimeStamp = timeStamp;
        }
    }
}
