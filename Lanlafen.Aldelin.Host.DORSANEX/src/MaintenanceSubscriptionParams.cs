namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Параметр подписки на информацию об обслуживании оборудования.
    /// </summary>
    public class MaintenanceSubscriptionParams : SignalRSubscriptionParams
    {
        /// <summary>
        /// Идентификатор оборудования.
        /// </summary>
        public long EquipmentId { get; set; }

        /// <inheritdoc/>
        public override bool Equals(object? obj)
        {
            // Only EquipmentId is compared. UserSid is ignored.
            return obj is MaintenanceSubscriptionParams paramsObj && paramsObj.EquipmentId == this.EquipmentId;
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
