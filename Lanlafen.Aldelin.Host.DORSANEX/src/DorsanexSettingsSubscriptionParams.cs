namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Параметр подписки на информацию об Dorsanex-Settings.
    /// </summary>
    public class DorsanexSettingsSubscriptionParams : SignalRSubscriptionParams
    {
        /// <inheritdoc/>
        public override int GetHashCode()
        {
            // The constant hash is consistent with Equals, which treats every instance as equal
            // regardless of UserSid.
            return 1;
        }

        /// <inheritdoc/>
        public override bool Equals(object? obj)
        {
            return obj is DorsanexSettingsSubscriptionParams;
        }
    }
}
