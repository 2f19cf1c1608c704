/*
 * Reads machine statistics events for a piece of equipment and turns two of them into per-period
 * figures. GetLastEvent picks the newest event for the equipment's driver and main channel stamped
 * at or before a given moment. GetDifference runs it for the start and the end of a period.
 * EquipmentStatisticsDifference wraps both events and subtracts the start totals from the end
 * totals.
 */
using System;
using System.Linq;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class EquipmentStatisticsDataSource : IEquipmentStatisticsDataSource
    {
        public MachineStatisticsEvent GetLastEvent(Equipment equipment, DateTimeOffset dateTime)
        {
            var driverIdentifier = equipment.DriverIdentifier;
            var channel = equipment.MainChannel;
            // Sorting newest first and then taking FirstOrDefault yields the latest matching
            // event, or null when no event exists up to dateTime.
            var e = Query
                .All<MachineStatisticsEvent>()
                .Where(x => x.DriverIdentifier == driverIdentifier)
                .Where(x => x.Number == channel)
                .Where(x => x.TimeStamp <= dateTime)
                .OrderByDescending(x => x.TimeStamp)
                .FirstOrDefault();
            return e;
        }

        public EquipmentStatisticsDifference GetDifference(Equipment equipment, DateTimeOffset startTime, DateTimeOffset endTime)
        {
            var startEvent = GetLastEvent(equipment, startTime);
            var endEvent = GetLastEvent(equipment, endTime);

            return new EquipmentStatisticsDifference(startEvent, endEvent);
        }
    }

    public class EquipmentStatisticsDifference
    {
        public EquipmentStatistics StartEvent { get; }
        public EquipmentStatistics EndEvent { get; }

        /// <summary>
        /// The event totals are cumulative, so the value for the period is end minus start: an end
        /// total of 150 and a start total of 120 give 30 parts.
        /// </summary>
        public int NumberOfMachinedParts => EndEvent.TotalNumberOfMachinedParts - StartEvent.TotalNumberOfMachinedParts;
        public TimeSpan PowerOnPeriod => EndEvent.PowerOnPeriod - StartEvent.PowerOnPeriod;
        public TimeSpan AutomaticOperationTime => EndEvent.AutomaticOperationTime - StartEvent.AutomaticOperationTime;
        public TimeSpan CuttingTime => EndEvent.CuttingTime - StartEvent.CuttingTime;

        public EquipmentStatisticsDifference(MachineStatisticsEvent startEvent, MachineStatisticsEvent endEvent)
        {
            StartEvent = new EquipmentStatistics(startEvent);
            EndEvent = new EquipmentStatistics(endEvent);
        }
    }
}
