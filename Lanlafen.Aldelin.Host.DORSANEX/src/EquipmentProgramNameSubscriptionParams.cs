namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Параметр подписки на имя программы для оборудования.
    /// </summary>
    public class EquipmentProgramNameSubscriptionParams : SignalRSubscriptionParams
    {
        /// <summary>
        /// Идентификатор оборудования.
        /// </summary>
        public long EquipmentId { get; set; }

        /// <inheritdoc/>
        public override bool Equals(object? obj) => obj is EquipmentProgramNameSubscriptionParams paramsObj && paramsObj.EquipmentId == EquipmentId;

        /// <inheritdoc/>
        public override int GetHashCode() => EquipmentId.GetHashCode();
    }
}
