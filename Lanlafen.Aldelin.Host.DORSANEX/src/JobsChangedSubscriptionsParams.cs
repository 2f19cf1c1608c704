using System;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Параметр подписки на изменение заданий.
    /// </summary>
    public class JobsChangedSubscriptionsParams : SignalRSubscriptionParams
    {
        /// <summary>
        /// Возвращает или задает ID оборудования.
        /// </summary>
        public long? EquipmentId { get; set; }

        /// <inheritdoc/>
        public override bool Equals(object? obj)
        {
            // A null EquipmentId is a key of its own and only matches other requests with no
            // equipment set.
            return obj is JobsChangedSubscriptionsParams paramsObj && paramsObj.EquipmentId == this.EquipmentId;
        }

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            // HashCode.Combine over the nullable value is consistent with equality, including
            // null.
            return HashCode.Combine(this.EquipmentId);
        }
    }
}
