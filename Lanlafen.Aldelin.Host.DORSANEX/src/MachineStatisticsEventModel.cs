/*
 * Copies a machine statistics event into read-only values: timestamp, part count, power-on time
 * and cutting time.
 */
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class MachineStatisticsEventModel
    {
        public System.TimeSpan CuttingTime { get; }
        public System.TimeSpan PowerOnTime { get; }
        public int MachinedParts { get; }
        public System.DateTimeOffset TimeStamp { get; }

        public MachineStatisticsEventModel(MachineStatisticsEvent statisticsEvent)
        {
            if (statisticsEvent is null)
            {
                // A null event is rejected before any property is read.
                throw new System.ArgumentNullException(nameof(statisticsEvent));
            }

            TimeStamp = statisticsEvent.TimeStamp;
            // Taken from the event's total count of machined parts.
            MachinedParts = statisticsEvent.TotalNumberOfMachinedParts;
            PowerOnTime = statisticsEvent.PowerOnPeriod;
            CuttingTime = statisticsEvent.CuttingTime;
        }
    }
}
