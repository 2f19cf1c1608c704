namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Параметр подписки на информацию о значениях выбранного индикатора.
    /// </summary>
    public class IndicatorValueInfoSubscriptionParams : SignalRSubscriptionParams
    {
        /// <summary>
        /// Возвращает или задает идентификатор индикатора.
        /// </summary>
        public long IndicatorId { get; set; }

        /// <inheritdoc/>
        public override bool Equals(object? obj)
        {
            // Only IndicatorId determines equality. UserSid and other base fields are ignored.
            return obj is IndicatorValueInfoSubscriptionParams valueInfo
                && this.IndicatorId == valueInfo.IndicatorId;
        }

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            // The constant offset plus the id hash stays consistent with Equals, which compares
            // only IndicatorId.
            return -1974883493 + IndicatorId.GetHashCode();
        }
    }
}
