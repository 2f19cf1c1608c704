namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Параметр подписки на пользовательское действие.
    /// </summary>
    public class CustomActionSubscriptionParams : SignalRSubscriptionParams
    {
        /// <inheritdoc/>
        public override bool Equals(object? obj)
        {
            // All instances compare equal, so requests of this type are not distinguished by any
            // field, including UserSid.
            return obj is CustomActionSubscriptionParams;
        }

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            return 1;
        }
    }
}
