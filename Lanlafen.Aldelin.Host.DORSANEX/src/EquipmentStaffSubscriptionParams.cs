namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Параметр подписки на информацию о загрузке оборуования и рабочих центров.
    /// </summary>
    public class EquipmentStaffSubscriptionParams : SignalRSubscriptionParams
    {
        /// <inheritdoc/>
        public override int GetHashCode()
        {
            // Constant hash. Equals below treats every instance of this type as the same request,
            // regardless of UserSid.
            return 1;
        }

        /// <inheritdoc/>
        public override bool Equals(object? obj)
        {
            return obj is EquipmentStaffSubscriptionParams;
        }
    }
}
