using System;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Удаление заданий
/// </summary>
public class JobsRemovedSubscriptionsParams : SignalRSubscriptionParams
{
    /// <summary>
    /// Идентификатор оборудования
    /// </summary>
    public long EquipmentId { get; set; }

    /// <summary>
    /// Вычисляет хэш-код объекта
    /// </summary>
    /// <returns>Хэш-код объекта</returns>
    public override int GetHashCode() => GetType().Name.GetHashCode();

    /// <summary>
    /// Сравнивает параметры
    /// </summary>
    /// <returns>Признак равенства параметров</returns>
    public override bool Equals(object obj)
        => obj is JobsRemovedSubscriptionsParams p
           && EquipmentId.Equals(p.EquipmentId)
           && Equals(UserSid, p.UserSid);
}
