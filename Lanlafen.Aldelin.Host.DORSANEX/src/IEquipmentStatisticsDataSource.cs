/*
 * Declares statistics reads for an equipment: the last event at a given moment and the difference
 * between two times.
 */
using System;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public interface IEquipmentStatisticsDataSource
    {
        MachineStatisticsEvent GetLastEvent(Equipment equipment, DateTimeOffset dateTime);

        EquipmentStatisticsDifference GetDifference(Equipment equipment, DateTimeOffset startTime, DateTimeOffset endTime);
    }
}
