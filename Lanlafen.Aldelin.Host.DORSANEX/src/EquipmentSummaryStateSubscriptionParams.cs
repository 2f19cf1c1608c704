namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Параметр подписки на итоговое состояние оборудования.
    /// </summary>
    public class EquipmentSummaryStateSubscriptionParams : SignalRSubscriptionParams
    {
        /// <summary>
        /// Идентификатор оборудования.
        /// </summary>
        public long EquipmentId { get; set; }

        /// <inheritdoc/>
        public override bool Equals(object? obj)
        {
            // Only EquipmentId counts for equality. UserSid, which the hub writes onto the
            // request, plays no part in matching.
            return obj is EquipmentSummaryStateSubscriptionParams p
                && EquipmentId == p.EquipmentId;
        }

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            // The constant offset plus the id hash stays consistent with Equals, which compares
            // only EquipmentId.
            return 136992330 + EquipmentId.GetHashCode();
        }
    }
}
