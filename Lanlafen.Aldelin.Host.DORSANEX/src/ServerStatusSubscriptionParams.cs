namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Параметр подписки на статус сервера.
    /// </summary>
    public class ServerStatusSubscriptionParams : SignalRSubscriptionParams
    {
        /// <summary>
        /// Идентификатор оборудования.
        /// </summary>
        public long EquipmentId { get; set; }

        /// <inheritdoc/>
        public override bool Equals(object? obj)
        {
            // Only EquipmentId is compared. UserSid is ignored.
            return obj is ServerStatusSubscriptionParams paramsObj && paramsObj.EquipmentId == this.EquipmentId;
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
