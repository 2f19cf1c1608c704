/*
 * Keys an indicator validation-state subscription by indicator ID alone, so equal IDs give equal
 * params and hashes.
 */
using System;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Параметр подписки на состояние валидации индикатора.
    /// </summary>
    public class IndicatorValidationStateSubscriptionParams : SignalRSubscriptionParams
    {
        /// <summary>
        /// Идентификатор индикатора.
        /// </summary>
        public required long IndicatorId { get; set; }

        /// <inheritdoc/>
        public override bool Equals(object? obj)
        {
            // UserSid is not compared, so two users asking for one indicator match.
            return obj is IndicatorValidationStateSubscriptionParams eventParams
                && this.IndicatorId == eventParams.IndicatorId;
        }

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            // Hashes only IndicatorId, consistent with Equals.
            return HashCode.Combine(this.IndicatorId);
        }
    }
}
