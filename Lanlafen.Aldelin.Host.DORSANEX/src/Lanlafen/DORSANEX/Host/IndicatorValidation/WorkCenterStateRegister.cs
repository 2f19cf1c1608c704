/*
 * Keeps an in-memory picture of each work center's current machine state, and of each channel's
 * running job program versions, active program and active subprogram, and reports which work
 * center an incoming event changed. The first request for a work center or channel builds its
 * state by reading the database as of the given timestamp. On later requests the cached object is
 * returned and the timestamp is ignored. The ConsumeEvent overloads find the target work center
 * directly, through the driver-identifier cache or from the job. They look up the related ids and
 * set updatedWorkCenterId only when the machine state type differs or the channel's Update returns
 * true.
 */
using DORSANEX.Adapter.Dto;
using DORSANEX.Core.DependencyInjection;
using DORSANEX.Core.DO.Context;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Host.IndicatorValidation
{
    /// <summary>
    /// Registry of work center actual state, including state, programs, subprograms, etc.
    /// </summary>
    public class WorkCenterStateRegister
    {
        /// <summary>
        /// Maps a work center id to its state; an entry is added the first time GetWorkCenterState
        /// is asked for that id.
        /// </summary>
        private readonly Dictionary<long, WorkCenterState> states = [];
        /// <summary>
        /// Maps a driver identifier from program and subprogram events to a work center; when the
        /// driver is not found, those events are dropped.
        /// </summary>
        private readonly WorkCenterByDriverIdentifierCache workCenterCache;
        /// <summary>
        /// The executors run reads against scoped services and the database context; the register
        /// keeps only the executors.
        /// </summary>
        private readonly IInScopeExecutor<IJobService> jobServiceExecutor;
        private readonly IInScopeExecutor<IJobRunPeriodService> jobRunPeriodServiceExecutor;
        private readonly IInScopeExecutor<IDatabaseContext> dbContextExecutor;

        public WorkCenterStateRegister(
            WorkCenterByDriverIdentifierCache workCenterCache,
            IInScopeExecutor<IJobService> jobServiceExecutor,
            IInScopeExecutor<IJobRunPeriodService> jobRunPeriodServiceExecutor,
            IInScopeExecutor<IDatabaseContext> dbContextExecutor)
        {
            this.workCenterCache = workCenterCache;
            this.jobServiceExecutor = jobServiceExecutor;
            this.jobRunPeriodServiceExecutor = jobRunPeriodServiceExecutor;
            this.dbContextExecutor = dbContextExecutor;
        }

        /// <summary>
        /// On a miss the state is built from the database as of timestamp; on a hit timestamp has
        /// no effect, so the first caller's timestamp sets the initial machine state.
        /// </summary>
        public WorkCenterState GetWorkCenterState(long workCenterId, DateTimeOffset timestamp)
        {
            if (!states.TryGetValue(workCenterId, out var result)) {
                result = Initialize(workCenterId, timestamp);
                states[workCenterId] = result;
            }

            return result;
        }

        /// <summary>
        /// The work center is resolved first, which may initialize it, and then a channel not seen
        /// before is built from the job running at timestamp, the active program and the active
        /// subprogram.
        /// </summary>
        public ChannelState GetChannelState(long workCenterId, int channel, DateTimeOffset timestamp)
        {
            var channelStates = GetWorkCenterState(workCenterId, timestamp).ChannelStates;
            if (!channelStates.TryGetValue(channel, out var result)) {
                result = Initialize(workCenterId, channel, timestamp);
                channelStates[channel] = result;
            }

            return result;
        }

        /// <summary>
        /// Machine state events carry the work center id directly, so no driver lookup is needed; a
        /// repeated type reports nothing, and a different type is stored and reported.
        /// </summary>
        public void ConsumeEvent(EquipmentStateRecordModel model, DateTimeOffset timestamp, out long? updatedWorkCenterId)
        {
            updatedWorkCenterId = null;
            var workCenterId = model.EquipmentId;

            var workCenterState = GetWorkCenterState(workCenterId, timestamp);
            if (workCenterState.MachineStateType != model.Type) {
                workCenterState.MachineStateType = model.Type;
                updatedWorkCenterId = workCenterId;
            }
        }

        public void ConsumeEvent(ProcessingProgramRecordModel model, DateTimeOffset timestamp, out long? updatedWorkCenterId)
        {
            updatedWorkCenterId = null;
            // Program events name the driver, not the work center; when the driver is unknown the
            // event is not applied and nothing is reported.
            var workCenterItem = workCenterCache.Get(model.DriverIdentifier);

            if (workCenterItem == null) {
                return;
            }

            // Suitable versions are read from the stored program record with the event's Id, so
            // that record is expected to exist already.
            var versionIds = GetProgramSuitableVersionIds(model.Id);
            // Number is the channel; a channel not seen before is initialized first, and then the
            // event is applied on top of it.
            if (GetChannelState(workCenterItem.WorkCenterId, model.Number, timestamp).Update(model, versionIds)) {
                updatedWorkCenterId = workCenterItem.WorkCenterId;
            }
        }

        public void ConsumeEvent(SubProgramRecordDto dto, DateTimeOffset timestamp, out long? updatedWorkCenterId)
        {
            updatedWorkCenterId = null;
            var workCenterItem = workCenterCache.Get(dto.DriverId);

            if (workCenterItem == null) {
                return;
            }

            // This is null when no reference-book subprogram has exactly this name, and the update
            // still runs with that null.
            var subprogramId = GetSuitableSubprogramId(dto.SubProgramName);
            if (GetChannelState(workCenterItem.WorkCenterId, dto.Channel, timestamp).Update(dto, subprogramId)) {
                updatedWorkCenterId = workCenterItem.WorkCenterId;
            }
        }

        public void ConsumeEvent(JobActionBaseDto jobAction, DateTimeOffset timestamp, out long? updatedWorkCenterId)
        {
            updatedWorkCenterId = null;
            // Jobs without equipment cannot be placed on a work center, so they are skipped.
            if (jobAction.Job.EquipmentId is not { } workCenterId) {
                return;
            }

            var job = jobAction.Job;
            var programVersionIds = GetProgramVersionIds(job.Id);
            // A job without its own channel number is applied to the equipment's main channel,
            // which is read from the database.
            var channelState = job.ChannelNumber ?? dbContextExecutor.ExecuteRead(dbContext => dbContext.Session.Query.Single<Aldelin.Host.DORSANEX.Equipment>(workCenterId).MainChannel);

            if (GetChannelState(workCenterId, channelState, timestamp).Update(jobAction, programVersionIds)) {
                updatedWorkCenterId = workCenterId;
            }
        }

        /// <summary>
        /// Returns the distinct ids of every program version associated with the job; an unknown
        /// job id gives an empty array.
        /// </summary>
        public long[] GetProgramVersionIds(long jobId)
        {
            return jobServiceExecutor.ExecuteRead(service => service.GetProduction()
                .Where(job => job.Id == jobId)
                .SelectMany(job => job.ProgramVersions)
                .Select(association => association.ProgramVersion.Id)
                .Distinct()
                .ToArray());
        }

        public long[] GetProgramSuitableVersionIds(long programRecordId)
        {
            return dbContextExecutor.ExecuteRead(dbContext => dbContext.Session.Query.Single<Aldelin.Host.DORSANEX.ProcessingProgramRecord>(programRecordId)
                .SuitableVersionsOfControlProgram
                .Select(version => version.Id)
                .ToArray());
        }

        /// <summary>
        /// The cast to long? makes FirstOrDefault return null rather than 0 when no name matches;
        /// when several names match, the first one the query returns is used.
        /// </summary>
        public long? GetSuitableSubprogramId(string subprogramName)
        {
            return dbContextExecutor.ExecuteRead(dbContext => dbContext.Session.Query.All<Aldelin.Host.DORSANEX.ReferenceBookOfSubprograms>()
                .Where(subprogram => subprogram.Name == subprogramName)
                .Select(subprogram => (long?)subprogram.Id)
                .FirstOrDefault());
        }

#pragma warning disable CS8604
        /// <summary>
        /// Finds the state record that covers timestamp, with start inclusive and end exclusive: a
        /// record from 08:00 to 10:00 matches 09:59 but not 10:00, and an open EndDate matches any
        /// later time. SingleOrDefault expects at most one such record.
        /// </summary>
        private MachineStateType? GetMachineStateType(long workCenterId, DateTimeOffset timestamp)
        {
            return dbContextExecutor.ExecuteRead(dbContext => dbContext.Session.Query.All<Aldelin.Host.DORSANEX.EquipmentStateRecord>()
                .Where(record => record.Equipment.Id == workCenterId)
                .Where(record => record.StartDate <= timestamp && (record.EndDate == null || record.EndDate.Value > timestamp))
                .Select(record => record.Type)
                .SingleOrDefault());
        }

        private long[] GetJobProgramVersionIds(long workCenterId, int channel, DateTimeOffset timestamp)
        {
            // Selects periods running at timestamp on this work center whose job has no channel
            // number, and so counts for every channel, or has exactly this channel.
            var jobIds = jobRunPeriodServiceExecutor.ExecuteRead(service => service.Get()
                .Where(period => period.Job.Equipment.Id == workCenterId
                    && (period.Job.ChannelNumber == null || period.Job.ChannelNumber == channel))
                .Where(period => period.Status == RunPeriodStatus.Running)
                .Where(period => period.Start <= timestamp && (period.End == null || period.End.Value > timestamp))
                .Select(period => period.Job.Id)
                .ToArray());

            // Program versions are taken only when exactly one job is running; when there are
            // none, or several such as two jobs overlapping on channel 1, null is returned.
            if (jobIds.Length != 1) {
                return null!;
            }

            return GetProgramVersionIds(jobIds.First());
        }

        private ProcessingProgramRecordModel GetProgramRecordModel(long workCenterId, int channel, DateTimeOffset timestamp)
        {
            // Only the parse type and the driver identifier are read, because program records are
            // matched by driver.
            var workCenter = dbContextExecutor.ExecuteRead(dbContext => dbContext.Session.Query.All<Aldelin.Host.DORSANEX.Equipment>()
                .Where(workCenter => workCenter.Id == workCenterId)
                .Select(workCenter => new { workCenter.ParseNcDataType, workCenter.DriverIdentifier })
                .SingleOrDefault());

            if (workCenter == null) {
                return null!;
            }

            // The channel is matched against the record's Number, within the same start-inclusive,
            // end-exclusive window as the machine state query.
            var result = dbContextExecutor.ExecuteRead(dbContext => dbContext.Session.Query.All<Aldelin.Host.DORSANEX.ProcessingProgramRecord>()
                .Where(record => record.DriverIdentifier == workCenter.DriverIdentifier && record.Number == channel)
                .Where(record => record.StartDate <= timestamp && (record.EndDate == null || record.EndDate.Value > timestamp))
                .Select(record => new ProcessingProgramRecordModel(record))
                .SingleOrDefault());

            if (result == null) {
                return null!;
            }

            // The model is shaped like a new event: it has no end date, and it carries the work
            // center id, because the stored record is keyed by driver.
            result.EndDate = null;
            result.EquipmentId = workCenterId;

            // For OPC UA equipment, a non-blank control program tag replaces the main program
            // name; a blank or whitespace-only tag keeps the stored name.
            if (
                workCenter.ParseNcDataType == ParseNcDataType.OPCUA
                && !string.IsNullOrWhiteSpace(result.ControlProgramTag)
            ) {
                result.MainProgram = result.ControlProgramTag;
            }

            return result;
        }

        private SubProgramRecordDto GetSubProgramRecordDto(long workCenterId, int channel, DateTimeOffset timestamp)
        {
            // The cast to Guid? lets a missing work center show up as null, which ends the lookup.
            var driverIdentifier = dbContextExecutor.ExecuteRead(dbContext => dbContext.Session.Query.All<Aldelin.Host.DORSANEX.Equipment>()
                .Where(workCenter => workCenter.Id == workCenterId)
                .Select(workCenter => (Guid?)workCenter.DriverIdentifier)
                .SingleOrDefault());

            if (driverIdentifier == null) {
                return null!;
            }

            // Returns the subprogram record active at timestamp on this driver and channel, or
            // null when there is none.
            return dbContextExecutor.ExecuteRead(dbContext => dbContext.Session.Query.All<Aldelin.Host.DORSANEX.SubProgramRecord>()
                .Where(record => record.DriverIdentifier == driverIdentifier && record.Number == channel)
                .Where(record => record.StartDate <= timestamp && (record.EndDate == null || record.EndDate.Value > timestamp))
                .Select(record => new SubProgramRecordDto(record.Id, record.DriverIdentifier, record.DriverStateIdentifier, record.Number, record.StartDate, record.SubProgram))
                .SingleOrDefault());
        }
#pragma warning restore CS8604

        /// <summary>
        /// A new work center starts with only its machine state; its channels are added later by
        /// GetChannelState.
        /// </summary>
        private WorkCenterState Initialize(long workCenterId, DateTimeOffset timestamp)
        {
            return new WorkCenterState() {
                MachineStateType = GetMachineStateType(workCenterId, timestamp),
            };
        }

        private ChannelState Initialize(long workCenterId, int channel, DateTimeOffset timestamp)
        {
            // Job program versions come first; they stay null unless exactly one job is running on
            // the channel.
            var result = new ChannelState() {
                JobProgramVersionIds = GetJobProgramVersionIds(workCenterId, channel, timestamp),
            };

            // The active program and subprogram are applied through the same Update methods that
            // ConsumeEvent uses, so the initial state is built as if those records had just
            // arrived; a missing record leaves its fields as ChannelState creates them.
            var programRecordModel = GetProgramRecordModel(workCenterId, channel, timestamp);
            if (programRecordModel is not null) {
                var programSuitableVersionIds = GetProgramSuitableVersionIds(programRecordModel.Id);
                result.Update(programRecordModel, programSuitableVersionIds);
            }

            var subProgramRecordDto = GetSubProgramRecordDto(workCenterId, channel, timestamp);
            if (subProgramRecordDto is not null) {
                var subprogramId = GetSuitableSubprogramId(subProgramRecordDto.SubProgramName);
                result.Update(subProgramRecordDto, subprogramId);
            }

            return result;
        }
    }
}
