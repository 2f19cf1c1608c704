namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Параметр подписки на одобрение задания.
    /// </summary>
    public class ApprovalSubscriptionParams : SignalRSubscriptionParams
    {
        /// <inheritdoc/>
        public override bool Equals(object? obj)
        {
            // Every instance equals every other one, so all subscribers of this type share a
            // single key.
            return obj is ApprovalSubscriptionParams;
        }

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            // The constant hash fits Equals, which ignores all fields, including UserSid.
            return 1;
        }
    }
}
