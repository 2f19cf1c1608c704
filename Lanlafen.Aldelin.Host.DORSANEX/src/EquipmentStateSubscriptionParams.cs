using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Параметр подписки на состояние оборудования.
    /// </summary>
    public class EquipmentStateSubscriptionParams : SignalRSubscriptionParams
    {
        /// <summary>
        /// Возвращает или задает флаг подписки клиента на состояние всего оборудования системы.
        /// </summary>
        public bool SubscribeToAll { get; set; }

        /// <summary>
        /// Идентификаторы оборудования, для которых производится подписка. Указывается только для случаев, когда подписка выполняется не для всего оборудования.
        /// </summary>
        public long[] EquipmentIds { get; set; } = [];

        /// <inheritdoc/>
        public override bool Equals(object? obj)
        {
            // Equality depends on order. The arrays [1,2] and [2,1] are different requests, so
            // callers must list ids in the same order.
            return obj is EquipmentStateSubscriptionParams paramsObj
                && SubscribeToAll == paramsObj.SubscribeToAll
                && EquipmentIds.SequenceEqual(paramsObj.EquipmentIds);
        }

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            // The array is hashed structurally, element by element, so it matches SequenceEqual
            // instead of comparing references.
            return HashCode.Combine(SubscribeToAll, ((IStructuralEquatable)EquipmentIds).GetHashCode(EqualityComparer<long>.Default));
        }
    }
}
