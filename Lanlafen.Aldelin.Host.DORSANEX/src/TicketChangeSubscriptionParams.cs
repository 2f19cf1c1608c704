using System;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Параметр подписки на изменения заявки.
    /// </summary>
    public class TicketChangeSubscriptionParams : SignalRSubscriptionParams
    {
        /// <summary>
        /// Возвращает или задает Id оборудования.
        /// </summary>
        public long? EquipmentId { get; set; }

        /// <inheritdoc/>
        public override int GetHashCode() => HashCode.Combine(EquipmentId);

        /// <inheritdoc/>
        public override bool Equals(object? obj) => obj is TicketChangeSubscriptionParams paramsObj && paramsObj.EquipmentId == EquipmentId;
    }
}
