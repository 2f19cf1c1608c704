/*
 * Records a machine state type for one driver and channel, tied to an event and starting at a
 * fixed time. It implements IEndOwner, IIdContainer and IEventIdOwner but not IDriverOwner, so it
 * cannot be passed where an IDriverOwner is required.
 */
using DORSANEX.Adapter.Dto.Contracts;
using DORSANEX.Core.Contracts;
using Lanlafen.DORSANEX.Contracts;
using System;

namespace DORSANEX.Adapter.Dto
{
    /// <summary>
    ///     Состояние станка
    /// </summary>
    public class MachineStateDto : IEndOwner,
                                   IIdContainer,
                                   IEventIdOwner
    {
        public MachineStateDto(Guid driverId, Guid eventId, int channel, DateTimeOffset startDate, MachineStateType type)
        {
            DriverId = driverId;
            Channel = channel;
            Type = type;
            StartDate = startDate;
            EventId = eventId;
        }

        private MachineStateDto()
        {

        }

        public long Id { get; private set; }

        /// <summary>
        ///     Состояние
        /// </summary>
        public MachineStateType Type { get; private set; }

        /// <summary>
        ///     Идентификатор драйвера
        /// </summary>
        public Guid DriverId { get; private set; }

        /// <summary>
        ///     Идентификатор канала
        /// </summary>
        public int Channel { get; private set; }

        /// <summary>
        ///     Время регистрации события
        /// </summary>
        public DateTimeOffset StartDate { get; private set; }

        /// <summary>
        /// EndDate is the only value with a public setter. The constructor leaves it null, and Id
        /// stays 0.
        /// </summary>
        public DateTimeOffset? EndDate { get; set; }
        public Guid EventId { get; private set; }
    }
}
