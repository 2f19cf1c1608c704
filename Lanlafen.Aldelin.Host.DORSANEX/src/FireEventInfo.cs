/*
 * Holds one signal firing as an immutable record: which signal fired, the lightweight event info
 * it carried, when it fired and what caused it, all fixed by the constructor.
 */
using System;
using Lanlafen.DORSANEX.EventManager;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class FireEventInfo
    {
        public long SignalId { get; }

        public ILighweightEventInfo EventInfo { get; }

        public DateTimeOffset FireTimeStamp { get; }

        public SignalFireSource FireSource { get; }

        public FireEventInfo(long signalId, ILighweightEventInfo eventInfo, DateTimeOffset fireTimeStamp, SignalFireSource fireSource)
        {
            SignalId = signalId;
            EventInfo = eventInfo;
            FireTimeStamp = fireTimeStamp;
            FireSource = fireSource;
        }
    }
}
