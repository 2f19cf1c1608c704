using System;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Параметр подписки на информацию о выполняемой программе.
    /// </summary>
    public class ProcessingProgramModelSubscriptionParams : SignalRSubscriptionParams
    {
        /// <summary>
        /// Идентификатор оборудования.
        /// </summary>
        public long EquipmentId { get; set; }

        /// <summary>
        /// Номер канала программного обеспечения.
        /// </summary>
        public long Channel { get; set; }

        /// <inheritdoc/>
        public override bool Equals(object? obj)
        {
            // base.Equals here is object reference equality, because SignalRSubscriptionParams
            // shows no override, so two distinct instances with the same ids are still not equal.
            return obj is ProcessingProgramModelSubscriptionParams paramsObj && base.Equals(obj) && EquipmentId == paramsObj.EquipmentId && Channel == paramsObj.Channel;
        }

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            // The hash covers EquipmentId and Channel, so any two objects that Equals accepts hash
            // the same.
            return HashCode.Combine(EquipmentId, Channel);
        }
    }
}
