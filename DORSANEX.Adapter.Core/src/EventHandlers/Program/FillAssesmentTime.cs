/*
 * Computes an assessment time for a finished processing-program record by scaling its machine time
 * by the average feed-rate override over its working periods, and returns it as a repository
 * update command. Execute builds working segments from the record's item time stamps and statuses,
 * which come from the event state when present and otherwise from the items repository. It then
 * asks the indicator context for feed-rate override statistics over those segments. Because
 * Execute is an iterator, its checks, the state removal and the queries run only when the returned
 * sequence is enumerated, not when HandleAsync completes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DORSANEX.Adapter.Dto;
using DORSANEX.Core.Pipeline.Messages;
using DORSANEX.Core.Repository;
using DORSANEX.Core.Repository.Commands;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace DORSANEX.Adapter.Core.EventHandlers.Program
{
    public class FillAssesmentTime : IMessageHandler<ProcessingProgramRecordDto, IEnumerable<IRepositoryCommand>, ProcessingProgramEventState>, IFillAssesmentTime
    {
        private readonly IRepository<ProcessingProgramRecordItemDto> itemsRepository;
        private readonly IIndicatorContext indicatorContext;
        private readonly IProcessingProgramRecordService programRecordService;

        #region Public members

        public Task<IEnumerable<IRepositoryCommand>> HandleAsync(ProcessingProgramRecordDto message, ProcessingProgramEventState state)
        {
            // Task.FromResult wraps a sequence that has not been enumerated yet, so argument and
            // state exceptions surface at enumeration, not as a faulted task.
            return Task.FromResult(Execute(message, state));
        }

        public IEnumerable<IRepositoryCommand> Execute(ProcessingProgramRecordDto record, ProcessingProgramEventState state)
        {
            if (record == null)
            {
                throw new ArgumentNullException(nameof(record));
            }

            if (state == null)
            {
                throw new ArgumentNullException(nameof(state));
            }

            // Only ended records are assessed; the end date is also passed on when the segments
            // are built.
            if (!record.EndDate.HasValue)
            {
                throw new InvalidOperationException($"Attempt to calculate assessment time for active {"ProcessingProgramRecord"} with id {record.Id}. Assesment time for active records should not be calculated");
            }

            // Segments are fetched before machine time is checked, so the record's entry is
            // removed from the state even when no command is produced.
            DateTimeSegments segments = GetRecordItemsIntervals(record, state);
            if (!segments.Any())
            {
                yield break;
            }
            if (!record.MachineTime.HasValue)
            {
                yield break;
            }
            var info = indicatorContext.GetEquipmentIndicatorStatisticInfo(
                record.DriverId,
                "Feedrate override",
                "Feedrate override, %",
                DriverDeviceClass.CNC,
                record.Channel,
                segments
            );
            // When the indicator context returns null, no update is produced and the stored
            // assessment time is left as it was.
            if (info != null)
            {
                // The average override is a percentage, so machine time is scaled by AvgValue /
                // 100; for example, 2 hours at an average of 80 gives 1.6 hours (96 minutes), with
                // the tick count truncated to a whole number.
                TimeSpan assesmentTime = new TimeSpan((long)(record.MachineTime.Value.Ticks * info.AvgValue / 100.0));
                yield return RepositoryCommands.Update(record, x => x.AssesmentTime = assesmentTime);
            }
        }

        #endregion

        #region Private methods

        private DateTimeSegments GetRecordItemsIntervals(ProcessingProgramRecordDto record, ProcessingProgramEventState state)
        {
            // SingleOrDefault throws if the state holds more than one record with the same Id.
            var programState = state.CurrentProgramItems
                .Select(x => new
                {
                    record = x.Key,
                    items = x.Value.Select(v => (v.TimeStamp, v.MachineProgramStatus)).ToArray()
                })
                .SingleOrDefault(x => x.record.Id == record.Id);
            // Records missing from the state fall back to the repository, whose rows are read into
            // memory and then turned into the same (TimeStamp, MachineProgramStatus) tuples. A
            // record found in the state is removed from it, so enumerating a second time reads
            // from the repository.
            if (programState == null)
            {
                var items = itemsRepository
                    .Get()
                    .Where(x => x.OwningProcessingProgram.Id == record.Id)
                    .Select(x => new
                    {
                        x.TimeStamp,
                        x.MachineProgramStatus
                    })
                    .ToArray()
                    .Select(x => (x.TimeStamp, x.MachineProgramStatus))
                    .ToArray();
                programState = new
                {
                    record,
                    items
                };
            }
            else { state.CurrentProgramItems.Remove(programState.record); }
            return programRecordService.GetWorkingSegments(record.EndDate, programState.items);
        }

        #endregion

        #region .ctor

        public FillAssesmentTime(IRepository<ProcessingProgramRecordItemDto> itemsRepository, IIndicatorContext indicatorContext, IProcessingProgramRecordService programRecordService)
        {
            this.itemsRepository = itemsRepository;
            this.indicatorContext = indicatorContext;
            this.programRecordService = programRecordService;
        }

        #endregion
    }
}
