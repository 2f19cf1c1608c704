/*
 * Persistent record of sending one Message to one user over a given transport. It tracks the
 * contact used, the queue time, the delivery time, the send duration, the status and any error
 * text.
 */
using DORSANEX.Core.Contracts;
using DORSANEX.Messenger.Client.Models;
using Lanlafen.Orm;

namespace DORSANEX.Messenger.Domain
{
    [HierarchyRoot] // Наследование - разные типы
    public class MessageDelivery: Entity, IIdContainer
    {
        [Key, Field] // Ключ, идентификатор, поле
        public long Id { get; private set; }
        /// <summary>
        /// Paired side of Message.Deliveries, so the delivery is removed when its message is.
        /// </summary>
        [Field]
        public Message? Message { get; set; }
        [Field]
        public long UserId { get; set; } // Пользователь которому посылался этот конкретный вариант сообщения
        [Field]
        public String? Contact { get; set; }
        [Field]
        public MessageTransportType Transport { get; set; }
        [Field]
        public DateTimeOffset QueuedTime { get; set; }
        /// <summary>
        /// Nullable, so it stays null until a delivery time is recorded.
        /// </summary>
        [Field]
        public DateTimeOffset? DeliveryTime { get; set; }
        /// <summary>
        /// Time the send took, stored apart from QueuedTime and DeliveryTime.
        /// </summary>
        [Field]
        public TimeSpan SendDuration { get; set; }
        [Field]
        public DeliveryStatus DeliveryStatus { get; set; }
        [Field]
        public String? DeliveryError { get; set; } // Любые данные которые прийдут сверху

        public MessageDelivery(Session session) : base(session)
        {
        }
    }
}
