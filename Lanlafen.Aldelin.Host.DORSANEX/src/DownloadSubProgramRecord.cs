/*
 * Journal entry for one subprogram download on a driver channel, holding the driver, state
 * identifier, subprogram name, timestamp and the downloaded data or error data. Unlike
 * DownloadProgramRecord, it has a parameterless constructor, public setters, no indexes and no
 * link to a processing record, so callers fill every field themselves.
 */
using System;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [Title("title_downloadSubProgramRecord")]
    [HierarchyRoot]
    public sealed class DownloadSubProgramRecord : JournalBase
    {
        [Field, Title("title_driverIdentifier")]
        public Guid DriverIdentifier { get; set; }

        [Field, Title("title_eventIdentifier")]
        public Guid DriverStateIdentifier { get; set; }

        [Field, Title("title_timeStamp")]
        public DateTimeOffset Timestamp { get; set; }

        [Field, Title("title_subProgramName")]
        public string SubProgramName { get; set; }

        [Field]
        public DownloadProgramData ProgramData { get; set; }

        [Field]
        public DownloadProgramErrorData ErrorData { get; set; }

        [Field, Title("title_channel")]
        public int ChannelId { get; set; }

        public DownloadSubProgramRecord()
        {
        }

        private DownloadSubProgramRecord(Session session) : base(session)
        {
        }
    }
}
