namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Параметр подписки на идентификатор задания "подключение к ПО станка".
    /// </summary>
    public class WebNotificationSubscriptionParams : SignalRSubscriptionParams
    {
        /// <inheritdoc/>
        public override bool Equals(object? obj) => obj is WebNotificationSubscriptionParams;

        /// <inheritdoc/>
        public override int GetHashCode() => GetType().Name.GetHashCode();
    }
}
