namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Параметр подписки на состояние смен пользователя.
    /// </summary>
    public class PersonalShiftSubscriptionParams : SignalRSubscriptionParams
    {
        /// <inheritdoc/>
        public override bool Equals(object? obj)
        {
            // All instances compare equal regardless of UserSid, so every caller maps to one key.
            return obj is PersonalShiftSubscriptionParams;
        }

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            // The constant hash is consistent with Equals, which ignores all fields.
            return 1;
        }
    }
}
