/*
 * Records a downloaded subprogram by driver, event, channel, timestamp and subprogram name.
 * Callers either pass the three keys directly or pass any IServerEventKeyOwner, such as a
 * SubProgramRecordDto, whose keys the second constructor forwards to the first. ProgramData and
 * ErrorData start null and are assigned afterwards.
 */
using System;
using DORSANEX.Core.Contracts;
using DORSANEX.Adapter.Core.MessageHandlers.NcSubProgramEvent;
using DORSANEX.Adapter.Dto.Contracts;
using Lanlafen.DORSANEX.Contracts;

namespace DORSANEX.Adapter.Dto
{
    public class DownloadSubProgramRecordDto : IEventIdOwner, IDriverOwner, IIdContainer, IChannelOwner,IDownloadedProgramOwner
    {
        private DownloadSubProgramRecordDto()
        {

        }

        public DownloadSubProgramRecordDto(Guid driverId, Guid eventId, int channel, DateTimeOffset timestamp, string subProgramName)
        {
            this.DriverId = driverId;
            this.EventId = eventId;
            this.Channel = channel;
            this.Timestamp = timestamp;
            this.SubProgramName = subProgramName;
        }

        /// <summary>
        /// Reads DriverId, EventId and Channel from keyOwner before delegating, so a null keyOwner
        /// throws before any property is set.
        /// </summary>
        public DownloadSubProgramRecordDto(IServerEventKeyOwner keyOwner, DateTimeOffset timestamp, string subProgramName) : this(keyOwner.DriverId, keyOwner.EventId, keyOwner.Channel, timestamp, subProgramName)
        {
        }

        public long Id { get; private set; }
        public Guid DriverId { get; private set; }
        public Guid EventId { get; private set; }
        public int Channel { get; private set; }
        /// <summary>
        /// Unlike the key properties, Timestamp has a public setter and can change after
        /// construction.
        /// </summary>
        public DateTimeOffset Timestamp { get; set; }
        public string SubProgramName { get; private set; }
        public Adapter.Tests.CommandHandlers.NcSubProgramEvent.DownloadProgramDataDto ProgramData { get; set; }
        public Adapter.Tests.CommandHandlers.NcSubProgramEvent.DownloadProgramErrorDataDto ErrorData { get; set; }
    }
}
