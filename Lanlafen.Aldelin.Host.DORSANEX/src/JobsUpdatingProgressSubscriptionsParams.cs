namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Подписка на запуск задания
/// </summary>
public class JobsUpdatingProgressSubscriptionsParams : SignalRSubscriptionParams
{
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
        => obj is JobsUpdatingProgressSubscriptionsParams;
}
