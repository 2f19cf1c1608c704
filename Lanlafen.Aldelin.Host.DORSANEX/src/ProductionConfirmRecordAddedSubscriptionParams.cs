using System;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Параметр подписки на событие добавления записи выпуска изделия.
    /// </summary>
    public sealed class ProductionConfirmRecordAddedSubscriptionParams : SignalRSubscriptionParams
    {
        /// <summary>
        /// Идентификатор драйвера ПО.
        /// </summary>
        public Guid DriverIdentifier { get; set; }

        /// <summary>
        /// Номер канала ПО.
        /// </summary>
        public int Channel { get; set; }

        /// <inheritdoc/>
        public override bool Equals(object? obj)
        {
            // base.Equals is reference equality here, so only the same instance is equal to
            // itself. The driver and channel checks never make two different instances match.
            return obj is ProductionConfirmRecordAddedSubscriptionParams paramsObj && base.Equals(obj) && DriverIdentifier == paramsObj.DriverIdentifier && Channel == paramsObj.Channel;
        }

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            // The base hash is object identity, so the result differs for every instance even when
            // the driver and channel match.
            int hashCode = -2026084204;
            hashCode = hashCode * -1521134295 + base.GetHashCode();
            hashCode = hashCode * -1521134295 + DriverIdentifier.GetHashCode();
            hashCode = hashCode * -1521134295 + Channel.GetHashCode();

            return hashCode;
        }
    }
}
