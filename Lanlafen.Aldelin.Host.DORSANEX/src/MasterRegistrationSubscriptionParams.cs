namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Параметры подписки для получения уведомлений о событиях регистрации мастера.
    /// </summary>
    public class MasterRegistrationSubscriptionParams : SignalRSubscriptionParams
    {
        /// <inheritdoc/>
        public override int GetHashCode()
        {
            // The constant hash is consistent with Equals, which treats every instance as equal.
            return 1;
        }

        /// <inheritdoc/>
        public override bool Equals(object? obj)
        {
            // All instances compare equal, so there is one shared key regardless of UserSid.
            return obj is MasterRegistrationSubscriptionParams;
        }
    }
}
