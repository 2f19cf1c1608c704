namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Параметр подписки на информацию об оборудовании.
    /// </summary>
    public class EquipmentSettingsSubscriptionParams : SignalRSubscriptionParams
    {
        /// <summary>
        /// Идентификатор оборудования.
        /// </summary>
        public long EquipmentId { get; set; }

        /// <inheritdoc/>
        public override bool Equals(object? obj) => obj is EquipmentSettingsSubscriptionParams paramsObj && paramsObj.EquipmentId == EquipmentId;

        /// <inheritdoc/>
        public override int GetHashCode() => EquipmentId.GetHashCode();
    }
}
