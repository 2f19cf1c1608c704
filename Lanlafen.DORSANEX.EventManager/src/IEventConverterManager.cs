/*
 * Produces an EventInfo from a contracts EventInfo and a state name.
 */
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.DORSANEX.EventManager;

    public interface IEventConverterManager
    {
        EventInfo GetEventInfo(Lanlafen.DORSANEX.Contracts.EventInfo eventInfo, string stateName);
    }
