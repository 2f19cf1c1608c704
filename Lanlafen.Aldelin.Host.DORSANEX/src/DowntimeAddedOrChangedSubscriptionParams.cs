using System;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Параметр подписки на добавление или изменение простоев.
    /// </summary>
    public class DowntimeAddedOrChangedSubscriptionParams : SignalRSubscriptionParams
    {
        /// <summary>
        /// Идентификатор рабочего центра, простои которого интересуют.
        /// </summary>
        public long? WorkCenterId { get; set; }

        /// <inheritdoc/>
        public override bool Equals(object? obj)
        {
            // A null WorkCenterId is a value of its own and only matches other null requests. It
            // does not match any particular centre.
            return obj is DowntimeAddedOrChangedSubscriptionParams paramsObj
                && WorkCenterId == paramsObj.WorkCenterId;
        }

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            // HashCode.Combine over the nullable value is consistent with the equality above,
            // including null.
            return HashCode.Combine(WorkCenterId);
        }
    }
}
