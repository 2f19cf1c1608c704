/*
 * Holds a DORSANEX event info name, a second event info name and a Type. All three are set by the
 * constructor and are read-only afterwards.
 */
using System;

namespace Lanlafen.DORSANEX.EventManager;

    public class EventInfoConverterModel
    {
        public string DORSANEXEventInfoName { get; private set; }

        public string EventInfoName { get; private set; }

        public Type Type { get; private set; }

        public EventInfoConverterModel(string dorsanexEventInfoName, string eventInfoName, Type type)
        {
            DORSANEXEventInfoName = dorsanexEventInfoName;
            EventInfoName = eventInfoName;
            Type = type;
        }

    }
