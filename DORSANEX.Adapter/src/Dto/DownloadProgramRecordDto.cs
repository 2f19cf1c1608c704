/*
 * Records a downloaded main program. Driver, event, channel and program name are copied from a
 * processing program record, and a reference to that record is kept as well. The timestamp and
 * check result come from the caller. ProgramData and ErrorData are left null by the constructor
 * and are the only properties with public setters.
 */
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.DORSANEX;
using System;
using DORSANEX.Core.Contracts;
using DORSANEX.Adapter.Core.MessageHandlers.NcSubProgramEvent;
using DORSANEX.Adapter.Dto.Contracts;

namespace DORSANEX.Adapter.Dto
{
    public class DownloadProgramRecordDto : IEventIdOwner, IDriverOwner, IIdContainer, IChannelOwner, IDownloadedProgramOwner
    {
        public Guid EventId { get; private set; }
        public Guid DriverId { get; private set; }
        public long Id { get; private set; }
        public int Channel { get; private set; }
        public DateTimeOffset Timestamp { get; private set; }
        public Adapter.Tests.CommandHandlers.NcSubProgramEvent.DownloadProgramDataDto ProgramData { get; set; }
        public Adapter.Tests.CommandHandlers.NcSubProgramEvent.DownloadProgramErrorDataDto ErrorData { get; set; }
        public ProcessingProgramRecordDto ProcessingProgramRecord { get; private set; }
        public string ProgramName { get; private set; }
        public ProgramTextCheckResult CheckResult { get; private set; }

        /// <summary>
        /// Passing null for programRecord throws NullReferenceException on the first property read.
        /// No constructor assigns Id, so a new instance keeps 0.
        /// </summary>
        public DownloadProgramRecordDto(ProcessingProgramRecordDto programRecord, DateTimeOffset timestamp, ProgramTextCheckResult checkResult)
        {
            DriverId = programRecord.DriverId;
            EventId = programRecord.EventId;
            Channel = programRecord.Channel;
            Timestamp = timestamp;
            ProgramName = programRecord.MainProgram;
            ProcessingProgramRecord = programRecord;
            CheckResult = checkResult;
        }

        private DownloadProgramRecordDto()
        {

        }
    }
}
