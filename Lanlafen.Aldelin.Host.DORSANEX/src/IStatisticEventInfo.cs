/*
 * Describes a statistic tracked from events: its entity name and event type, how a value is read
 * from an EventInfo, whether that value changes an equipment state, and a callback for the ids
 * whose value changed.
 */
using System;
using System.Collections.Generic;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.EventManager;
using EventInfo = Lanlafen.DORSANEX.EventManager.EventInfo;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public interface IStatisticEventInfo
    {
        string EntityName { get; }
        Type EventType { get; }

        bool CheckChanged(EquipmentState equpment, Object newValue);

        EventInfoType StatisticEventType { get; }

        Object ValueFromEventInfo(EventInfo eventInfo);

        void OnValueChanged(List<long> ids, object newVal);
    }
}
