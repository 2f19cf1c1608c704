#region

using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.DORSANEX.EventManager;
using Lanlafen.Aldelin.Host.DORSANEX;
using System;
using DORSANEX.Adapter.Dto.Contracts;
using DORSANEX.Core.Contracts;

#endregion

namespace DORSANEX.Adapter.Dto
{
    /// <summary>
    ///     Событие сообщения
    /// </summary>
    public class MessageEventDto: IIdContainer, IDriverOwner, IDriverDeviceClass, IDriverDeviceNumber
    {
        #region ctor

        /// <summary>
        /// Internal parameterless constructor leaves all fields at defaults, including an empty
        /// DriverId and EventId.
        /// </summary>
        internal MessageEventDto() { }
        public MessageEventDto(Guid driverId, Guid eventId, DateTimeOffset timeStamp)
        {
            DriverId = driverId;
            EventId = eventId;
            TimeStamp = timeStamp;
        }

        /// <summary>
        /// EventId is taken from the driver state identifier, which binds the message to that
        /// state.
        /// </summary>
        public MessageEventDto(MessageEventInfo sourceInfo) : this(sourceInfo.DriverIdentifier, sourceInfo.DriverStateIdentifier, sourceInfo.TimeStamp)
        {
            // Every descriptive field is copied from sourceInfo, which must not be null.
            Code = sourceInfo.Code;
            Type = sourceInfo.Type;
            Text = sourceInfo.Text;
            Number = sourceInfo.Number;
            Category = sourceInfo.Category;
            Class = sourceInfo.Class;
        }

        #endregion
        /// <summary>
        ///     Идентификатор события
        /// </summary>
        public long Id { get; private set; }

        /// <summary>
        ///     Идентификатор драйвера
        /// </summary>
        public Guid DriverId { get; private set; }
        
        /// <summary>
        ///     Время регистрации действия с объектом
        /// </summary>
        public DateTimeOffset TimeStamp { get; private set; }

        /// <summary>
        ///     Идентификатор состояния которому назначать сообщения
        /// </summary>
        public Guid EventId { get; private set; }
        
        /// <summary>
        /// Null while the message is active; set when it is cleared.
        /// </summary>
        public DateTimeOffset? EndDate { get; set; }
        /// <summary>
        ///     Класс устройства - в терминала Rexroth это соответствует классу кнопки
        /// </summary>
        public DriverDeviceClass Class { get; set; }

        /// <summary>
        ///     Номер устройства - в терминале Rexroth это соответсвует номеру кнопки
        /// </summary>
        public int Number { get; set; }
        /// <summary>
        /// Категория
        /// </summary>
        public MachineMessageType Type { get; set; }

        /// <summary>
        /// Код
        /// </summary>
        public string Code { get; set; }
        /// <summary>
        /// Текст
        /// </summary>
        public string Text { get; set; }
        /// <summary>
        ///     Категория
        /// </summary>
        public string Category { get; set; }
    }
}
