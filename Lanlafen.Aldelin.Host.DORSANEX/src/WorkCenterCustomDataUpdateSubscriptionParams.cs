namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Параметр подписки на обновление пользовательских данных рабочего центра.
    /// </summary>
    public class WorkCenterCustomDataUpdateSubscriptionParams : SignalRSubscriptionParams
    {
        /// <summary>
        /// Идентификатор рабочего центра.
        /// </summary>
        public long WorkCenterId { get; set; }

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            // The hash uses only WorkCenterId, which keeps it consistent with Equals.
            return WorkCenterId.GetHashCode();
        }

        /// <inheritdoc/>
        public override bool Equals(object? obj)
        {
            // Only WorkCenterId is compared, so requests for the same centre from different users
            // compare equal.
            return obj is WorkCenterCustomDataUpdateSubscriptionParams paramsObj && paramsObj.WorkCenterId == WorkCenterId;
        }
    }
}
