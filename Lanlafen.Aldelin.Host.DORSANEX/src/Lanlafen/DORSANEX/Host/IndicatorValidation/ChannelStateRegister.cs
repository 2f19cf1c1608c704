/*
 * Keeps one ChannelState per work center and channel, built from the database the first time a
 * pair is asked for and then changed by incoming events. Each ConsumeEvent overload finds the work
 * center for its event, looks up the related program version, subprogram or job version ids, and
 * passes them with the event to ChannelState.Update. The work center id is reported through the
 * out parameter only when Update returns true. Initialize replays the program record and
 * subprogram record active at the given timestamp through the same Update calls, so a new state
 * starts out as if those events had just arrived.
 */
using DORSANEX.Adapter.Dto;
using DORSANEX.Core.DependencyInjection;
using DORSANEX.Core.DO.Context;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Host.IndicatorValidation
{
    public class ChannelStateRegister(
            WorkCenterByDriverIdentifierCache workCenterCache,
            IInScopeExecutor<IJobService> jobServiceExecutor,
            IInScopeExecutor<IJobRunPeriodService> jobRunPeriodServiceExecutor,
            IInScopeExecutor<IDatabaseContext> dbContextExecutor) {
        /// <summary>
        /// Record equality compares both fields, so two keys built from the same work center and
        /// channel find the same dictionary entry.
        /// </summary>
        private record WorkCenterChannelKey(long WorkCenterId, int Channel);

        /// <summary>
        /// Entries are added only by GetState and are not removed anywhere here.
        /// </summary>
        private readonly Dictionary<WorkCenterChannelKey, ChannelState> states = [];

        /// <summary>
        /// The first call for a key builds the state with Initialize at that call's timestamp;
        /// every later call returns the stored instance, whatever timestamp it passes.
        /// </summary>
        public ChannelState GetState(long workCenterId, int channel, DateTimeOffset timestamp) {
            var key = new WorkCenterChannelKey(workCenterId, channel);
            if (!states.TryGetValue(key, out var state)) {
                state = Initialize(key.WorkCenterId, key.Channel, timestamp);
                states.Add(key, state);
            }

            return state;
        }

        public void ConsumeEvent(
                ProcessingProgramRecordModel model,
                DateTimeOffset timestamp,
                out long? updatedWorkCenterId) {
            // Starts as null so that every early return reports that no work center changed.
            updatedWorkCenterId = null;

            var workCenter = workCenterCache.Get(model.DriverIdentifier);
            // An event from a driver with no known work center is dropped before any state is
            // created for it.
            if (workCenter is null)
                return;

            var suitableVersionIds = GetProgramSuitableVersionIds(model.Id);

            // The program record's Number serves as the channel number.
            var state = GetState(workCenter.WorkCenterId, model.Number, timestamp);
            if (state.Update(model, suitableVersionIds))
                updatedWorkCenterId = workCenter.WorkCenterId;
        }

        public void ConsumeEvent(SubProgramRecordDto dto, DateTimeOffset timestamp, out long? updatedWorkCenterId) {
            // The subprogram event follows the same path, but resolves a single subprogram id by
            // name instead of a list of version ids.
            updatedWorkCenterId = null;

            var workCenter = workCenterCache.Get(dto.DriverId);
            if (workCenter is null)
                return;

            var subprogramId = GetSuitableSubprogramId(dto.SubProgramName);
            
            var state = GetState(workCenter.WorkCenterId, dto.Channel, timestamp);
            if (state.Update(dto, subprogramId))
                updatedWorkCenterId = workCenter.WorkCenterId;
        }

        public void ConsumeEvent(JobActionBaseDto jobAction, DateTimeOffset timestamp, out long? updatedWorkCenterId) {
            updatedWorkCenterId = null;

            // The job's equipment id is used directly as the work center id, so job events skip
            // the driver cache.
            var workCenterId = jobAction.Job.EquipmentId;
            if (workCenterId is null)
                return;

            var jobDto = jobAction.Job;
            var versionIds = GetProgramVersionIds(jobDto.Id);
            // A job with no channel number is applied to the equipment's main channel.
            var channel = jobDto.ChannelNumber ?? dbContextExecutor.ExecuteRead(
                dbCtx => dbCtx.Session.Query.Single<Equipment>(workCenterId.Value).MainChannel);

            var state = GetState(workCenterId.Value, channel, timestamp);
            if (state.Update(jobAction, versionIds))
                updatedWorkCenterId = workCenterId;
        }
        
        /// <summary>
        /// Collects the distinct program version ids of the job with this id among production jobs;
        /// the array is empty if no such job is found.
        /// </summary>
        public long[] GetProgramVersionIds(long jobId) =>
            jobServiceExecutor.ExecuteRead(service =>
                service.GetProduction()
                    .Where(job => job.Id == jobId)
                    .SelectMany(job => job.ProgramVersions)
                    .Select(association => association.ProgramVersion.Id)
                    .Distinct()
                    .ToArray());

        public long[] GetProgramSuitableVersionIds(long programRecordId) =>
            dbContextExecutor.ExecuteRead(dbCtx =>
                dbCtx.Session.Query.Single<ProcessingProgramRecord>(programRecordId)
                    .SuitableVersionsOfControlProgram
                    .Select(version => version.Id)
                    .ToArray());

        /// <summary>
        /// Returns the id of the first reference subprogram with exactly this name, or null when
        /// none matches.
        /// </summary>
        public long? GetSuitableSubprogramId(string subprogramName) =>
            dbContextExecutor.ExecuteRead(dbCtx =>
                dbCtx.Session.Query.All<ReferenceBookOfSubprograms>()
                    .Where(subprogram => subprogram.Name == subprogramName)
                    .Select(subprogram => (long?) subprogram.Id)
                    .FirstOrDefault());

        /// <summary>
        /// Looks for run periods with status Running on this work center whose job has no channel
        /// or this channel, and whose interval Start &lt;= timestamp &lt; End (or has no End)
        /// covers the timestamp.
        /// </summary>
        private long[]? GetJobProgramVersionIds(long workCenterId, int channel, DateTimeOffset timestamp) {
            var jobIds = jobRunPeriodServiceExecutor.ExecuteRead(service =>
                service.Get()
                    .Where(period => period.Job.Equipment.Id == workCenterId)
                    .Where(period => period.Job.ChannelNumber == null || period.Job.ChannelNumber == channel)
                    .Where(period => period.Status == RunPeriodStatus.Running)
                    .Where(period => period.Start <= timestamp && (period.End == null || period.End.Value > timestamp))
                    .Select(period => period.Job.Id)
                    .ToArray());
            
            // Ids are not deduplicated, so two matching periods of the same job, two different
            // jobs, or no job at all all give null instead of a version list.
            if (jobIds.Length != 1)
                return null;

            return GetProgramVersionIds(jobIds.First());
        }

        private ProcessingProgramRecordModel? GetProgramRecordModel(long workCenterId, int channel, DateTimeOffset timestamp) {
            // Loads only the parse type and driver identifier of the equipment; null here means
            // the work center does not exist.
            var workCenter = dbContextExecutor.ExecuteRead(dbCtx =>
                dbCtx.Session.Query.All<Equipment>().Where(workCenter => workCenter.Id == workCenterId)
                    .Select(workCenter => new {
                        workCenter.ParseNcDataType,
                        workCenter.DriverIdentifier,
                    }).SingleOrDefault());

            if (workCenter is null)
                return null;
            
            // Finds the program record of this driver and channel that is active at the timestamp,
            // using the same start-inclusive, end-exclusive rule as the run periods.
            var result = dbContextExecutor.ExecuteRead(dbCtx =>
                dbCtx.Session.Query.All<ProcessingProgramRecord>()
                    .Where(record => record.DriverIdentifier == workCenter.DriverIdentifier && record.Number == channel)
                    .Where(record => record.StartDate <= timestamp && (record.EndDate == null || record.EndDate.Value > timestamp))
                    .Select(record => new ProcessingProgramRecordModel(record))
                    .SingleOrDefault());

            if (result is null)
                return null;

            // The rebuilt model is treated as still open and is tied to the work center id it was
            // asked for.
            result.EndDate = null;
            result.EquipmentId = workCenterId;

            // For Heidenhain parsing, a non-blank ControlProgramTag replaces MainProgram.
            if (workCenter.ParseNcDataType == ParseNcDataType.Heidenhain && !string.IsNullOrWhiteSpace(result.ControlProgramTag))
                result.MainProgram = result.ControlProgramTag;

            return result;
        }
        
        private SubProgramRecordDto? GetSubProgramRecordDto(long workCenterId, int channel, DateTimeOffset timestamp) {
            // The cast to Guid? makes missing equipment give null rather than an empty Guid.
            var driverIdentifier = dbContextExecutor.ExecuteRead(dbCtx =>
                dbCtx.Session.Query.All<Equipment>().Where(workCenter => workCenter.Id == workCenterId)
                    .Select(workCenter => (Guid?) workCenter.DriverIdentifier)
                    .SingleOrDefault());

            if (driverIdentifier is null)
                return null;

            return dbContextExecutor.ExecuteRead(dbCtx =>
                dbCtx.Session.Query.All<SubProgramRecord>()
                    .Where(record => record.DriverIdentifier == driverIdentifier && record.Number == channel)
                    .Where(record => record.StartDate <= timestamp && (record.EndDate == null || record.EndDate.Value > timestamp))
                    .Select(record => new SubProgramRecordDto(
                            record.Id, record.DriverIdentifier, record.DriverStateIdentifier,
                            record.Number, record.StartDate, record.SubProgram))
                    .SingleOrDefault());
        }

        /// <summary>
        /// JobProgramVersionIds stays null unless exactly one running job matched; the Update
        /// results are ignored here because a new state has nothing to report.
        /// </summary>
        public ChannelState Initialize(long workCenterId, int channel, DateTimeOffset timestamp) {
            var availableVersionIds = GetJobProgramVersionIds(workCenterId, channel, timestamp);

            var result = new ChannelState {
                JobProgramVersionIds = availableVersionIds,
            };

            if (GetProgramRecordModel(workCenterId, channel, timestamp) is {} programRecordModel) {
                var suitableVersionIds = GetProgramSuitableVersionIds(programRecordModel.Id);
                result.Update(programRecordModel, suitableVersionIds);
            }

            if (GetSubProgramRecordDto(workCenterId, channel, timestamp) is { } subProgramRecordDto) {
                var subprogramId = GetSuitableSubprogramId(subProgramRecordDto.SubProgramName);
                result.Update(subProgramRecordDto, subprogramId);
            }

            return result;
        }
    }
}
