/*
 * Records a subprogram run on a driver's channel from a fixed start time, with EndDate set later.
 * The first constructor lets a caller supply a known Id: it delegates to the second and then
 * assigns Id, while the second leaves Id at 0. It implements IServerEventKeyOwner, so an instance
 * can be passed to DownloadSubProgramRecordDto's key-owner constructor.
 */
#region

using DORSANEX.Adapter.Dto.Contracts;
using DORSANEX.Core.Contracts;
using System;

#endregion

namespace DORSANEX.Adapter.Dto
{
    public class SubProgramRecordDto : IEndOwner, IIdContainer, IServerEventKeyOwner
    {
        #region ctor

        public SubProgramRecordDto(long id, Guid driverId, Guid driverStateIdentifier, int channel, DateTimeOffset start,
                                   string subProgramName)
            : this(driverId, driverStateIdentifier, channel, start, subProgramName)
        {
            Id = id;
        }

        public SubProgramRecordDto(Guid driverId, Guid driverStateIdentifier, int channel, DateTimeOffset start, string subProgramName)
        {
            this.DriverId = driverId;
            // The driverStateIdentifier argument is stored as EventId.
            this.EventId = driverStateIdentifier;
            Channel = channel;
            SubProgramName = subProgramName;
            this.Start = start;
        }

        private SubProgramRecordDto()
        {
        }

        #endregion

        public string SubProgramName { get; private set; }

        public long Id { get; private set; }

        public DateTimeOffset Start { get; private set; }

        public Guid EventId { get; private set; }

        public Guid DriverId { get; private set; }

        public int Channel { get; private set; }

        public DateTimeOffset? EndDate { get; set; }
    }
}
