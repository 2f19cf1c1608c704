using System;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Параметр подписки на удаление задания.
    /// </summary>
    public class JobsRemovedSubscriptionParams : SignalRSubscriptionParams
    {
        /// <inheritdoc/>
        public override bool Equals(object? obj) => obj is JobsRemovedSubscriptionParams;

        /// <inheritdoc/>
        public override int GetHashCode() => HashCode.Combine(this.GetType());
    }
}
