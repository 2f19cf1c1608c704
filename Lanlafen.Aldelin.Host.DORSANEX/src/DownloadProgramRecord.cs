/*
 * Journal entry for one main program download on a driver channel. It links the processing program
 * record it came from, the downloaded data or error data, and the text check result. The public
 * constructor copies driver, state, program name and channel from the processing record. All
 * setters are private, so these copies match that record as of creation. The two indexes, driver
 * plus timestamp and driver plus channel plus timestamp, serve time-ordered queries per driver,
 * with or without a channel filter.
 */
using System;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [Title("title_downloadProgramRecord")]
    [Index(nameof(DriverIdentifier), nameof(Timestamp))]
    [Index(nameof(DriverIdentifier), nameof(ChannelId), nameof(Timestamp))]
    [HierarchyRoot]
    public sealed class DownloadProgramRecord : JournalBase
    {
        [Field, Title("title_driverIdentifier")]
        public Guid DriverIdentifier { get; private set; }

        [Field, Title("title_eventIdentifier")]
        public Guid DriverStateIdentifier { get; private set; }

        [Field, Title("title_timeStamp")]
        public DateTimeOffset Timestamp { get; private set; }

        [Field, Title("title_programName")]
        public string ProgramName { get; private set; }

        [Field]
        public DownloadProgramData ProgramData { get; private set; }

        [Field]
        public DownloadProgramErrorData ErrorData { get; private set; }

        [Field, Title("title_channel")]
        public int ChannelId { get; private set; }

        [Field, Title("title_program")]
        [Association(OnOwnerRemove = OnRemoveAction.Clear, OnTargetRemove = OnRemoveAction.Clear)]
        public ProcessingProgramRecord ProcessingProgramRecord { get; private set; }

        [Field, Title("title_programTextCheckResult")]
        public ProgramTextCheckResult ProgramTextCheckResult { get; private set; }

        public DownloadProgramRecord(
            ProcessingProgramRecord processingProgramRecord,
            DateTimeOffset          timestamp,
            DownloadProgramData     programData,
            DownloadProgramErrorData errorData,
            ProgramTextCheckResult  programTextCheckResult)
        {
            ProcessingProgramRecord = processingProgramRecord;
            // The first dereference of processingProgramRecord, so a null argument fails here
            // after the reference field was already assigned.
            DriverIdentifier        = processingProgramRecord.DriverIdentifier;
            DriverStateIdentifier   = processingProgramRecord.DriverStateIdentifier;
            ProgramName             = processingProgramRecord.MainProgram;
            // The channel is the processing record's Number; for example, Number 2 gives ChannelId
            // 2.
            ChannelId               = processingProgramRecord.Number;
            Timestamp               = timestamp;
            ProgramData             = programData;
            ErrorData               = errorData;
            ProgramTextCheckResult  = programTextCheckResult;
        }

        private DownloadProgramRecord(Session session) : base(session)
        {
        }
    }
}
