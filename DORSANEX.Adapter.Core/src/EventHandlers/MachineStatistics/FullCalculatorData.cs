/*
 * Builds and updates production confirmation records from one machine statistics message, on top
 * of the base calculator data. Each record takes its number, total machined parts, timestamp and
 * cutting time from the message. Its quantity is a delta tagged with the equipment's release
 * quality mark. A record is either queued as a repository add command or kept in the shared
 * state's current confirmations under the record key.
 */
using DORSANEX.Adapter.Core.EventHandlers.Program;
using DORSANEX.Adapter.Dto;
using System;
using System.Diagnostics.CodeAnalysis;
using Lanlafen.DORSANEX.EventManager;
using Lanlafen.DORSANEX.Host.Contracts.Data.ControlProgram;
using Microsoft.Extensions.Logging;
using DORSANEX.Core.Repository.Commands;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace DORSANEX.Adapter.Core.EventHandlers.MachineStatistics
{
    public class FullCalculatorData : MinimalCalculatorData
    {
        /// <summary>
        /// Builds a zero-quantity record, passes it to SetPreviousProduction, then queues a
        /// repository add command for that same instance.
        /// </summary>
        public void InitializeAndFlushProduction()
        {
            var record = BuildRecord();
            SetPreviousProduction(record);
            Commands.Add(RepositoryCommands.Add(record));
        }

        /// <summary>
        /// Every record counts as ByCounter and takes the equipment's release quality mark through
        /// BuildQuantity.
        /// </summary>
        private ProductionConfirmRecordDto BuildRecord(decimal delta = decimal.Zero) =>
            new(
                Info.Number,
                ReleaseCountingType.ByCounter,
                Equipment,
                CurrentProcessingProgram,
                BuildQuantity(delta),
                Info.TotalNumberOfMachinedParts,
                Info.TimeStamp,
                Info.CuttingTime
            );

        private Quantity BuildQuantity(decimal quantity) => new(quantity, Equipment.ReleaseQualityMark);

        public MachineStatisticsEventInfo Info { get; }

        /// <summary>
        /// With a current record, a total of 10 and a delta of 3 give a quantity of 13, along with
        /// the message's timestamp, cutting time and part count; otherwise a new record holding
        /// just the delta is stored.
        /// </summary>
        public void UpdateOrBuildCurrentProduction(decimal delta)
        {
            if (TryGetCurrentProduction(out var current))
            {
                current.ReplaceQuantity(
                    BuildQuantity(current.TotalProduction + delta),
                    Info.TimeStamp,
                    Info.CuttingTime,
                    Info.TotalNumberOfMachinedParts
                );
                return;
            }

            // The indexer replaces any entry already under RecordKey, and the same record is also
            // assigned to CurrentProduction.
            State.CurrentProductionConfirmations[RecordKey] = CurrentProduction = BuildRecord(delta);
        }

        /// <summary>
        /// The null checks run inside the base call's arguments, so a null equipment, message or
        /// state throws ArgumentNullException before the base constructor runs.
        /// </summary>
        public FullCalculatorData(EquipmentDto equipment, MachineStatisticsEventInfo message, ProcessingProgramEventState state,
            TimeSpan MAX_STATISTICS_EVENT_DELAY
        ) : base(equipment ?? throw new ArgumentNullException(nameof(equipment)),
            (message ?? throw new ArgumentNullException(nameof(message))).Number, message.TimeStamp,
            state ?? throw new ArgumentNullException(nameof(state)), MAX_STATISTICS_EVENT_DELAY)
        {
            Info = message;
        }
    }
}
