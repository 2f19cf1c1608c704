/*
 * Records a machine mode for one driver, event and channel from a fixed start time. All values
 * come from the constructor and are read-only afterwards, except EndDate, which starts null and is
 * set later. Channel is stored, but the class does not implement IChannelOwner.
 */
#region

using Lanlafen.DORSANEX.Contracts;
using System;
using DORSANEX.Adapter.Dto.Contracts;
using DORSANEX.Core.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;

#endregion

namespace DORSANEX.Adapter.Dto
{
    public class MachineModeRecordDto : IEndOwner, IDriverOwner, IIdContainer, IEventIdOwner
    {
        public MachineModeRecordDto(Guid driverId, Guid eventId, int channel, DateTimeOffset start, MachineMode mode)
        {
            this.Mode = mode;
            this.DriverId = driverId;
            this.Channel = channel;
            this.Start = start;
            this.EventId = eventId;
        }

        private MachineModeRecordDto()
        {

        }

        public Guid DriverId { get; private set; }

        public int Channel { get; private set; }

        public DateTimeOffset Start { get; private set; }

        public MachineMode Mode { get; private set; }

        public long Id { get; private set; }

        public Guid EventId { get; private set; }

        public DateTimeOffset? EndDate { get; set; }
    }
}
