using System;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Параметр подписки на изменение показателей смены.
    /// </summary>
    public class ShiftTargetChangedSubscriptionsParams : SignalRSubscriptionParams
    {
        /// <summary>
        /// Идентификатор пользователя.
        /// </summary>
        public long UserId { get; set; }

        /// <inheritdoc/>
        public override bool Equals(object? obj)
        {
            // Only UserId is compared. This is the field on the request, not the SID that the hub
            // writes onto it.
            return obj is ShiftTargetChangedSubscriptionsParams paramsObj
                && UserId == paramsObj.UserId;
        }

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            // The hash combines only UserId, which keeps it consistent with Equals.
            return HashCode.Combine(this.UserId);
        }
    }
}
