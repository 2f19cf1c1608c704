/*
 * Pairs a contracts EventInfo with the EventInfoType it was classified as; the constructor sets
 * both and neither can change afterwards.
 */
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.DORSANEX.EventManager;

    public class CacheEventInfo
    {
        public EventInfoType EventInfoType { get; private set; }

        public Lanlafen.DORSANEX.Contracts.EventInfo EventInfo { get; private set;}

        public CacheEventInfo(Lanlafen.DORSANEX.Contracts.EventInfo eventInfo, EventInfoType eventInfoType)
        {
            EventInfoType = eventInfoType;
            EventInfo = eventInfo;
        }
    }
