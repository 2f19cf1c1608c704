using System.Linq.Expressions;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Сервис, который обеспечивает работу с доступностью по группам для конкретного пользователя
/// </summary>
public interface IAvailableToTheGroupService
{
    /// <summary>
    /// Доступность элемента целиком для пользователя
    /// </summary>
    /// <param name="unit">Элемент</param>
    /// <param name="user">Пользователь</param>
    /// Элемент может быть не доступен целиком, но доступен частично для пользователя
    bool AvailableForUserWhole(IAvailableToTheGroupStructuralUnit unit, UserThinModel user);

    /// <summary>
    /// Доступен ли конкретный элемент для пользователя
    /// </summary>
    /// <param name="unit">Элемент</param>
    /// <param name="user">Пользователь</param>
    /// Элемент может быть не доступен целиком, но доступен частично для пользователя
    bool AvailableForUser(IAvailableToTheGroupStructuralUnit unit, UserThinModel user);

    /// <summary>
    /// Получить настройки доступности юнита по группам
    /// </summary>
    /// <param name="settingUnit">Юнит в котором настраивается доступность</param>
    /// <returns>Настройки</returns>
    AvailabilitySettings GetAvailabilitySettings(IAvailableToTheGroupStructuralUnit settingUnit);

    /// <summary>
    /// Проверить наличие у элемента дочерних элементов, доступных для пользователя
    /// </summary>
    /// <param name="unit">Элемент</param>
    /// <param name="user">Пользователь</param>
    /// <returns>True - есть доступные дочерние, false - доступные дочерние элементы отсутствуют</returns>
    bool HasItemsAvailableForUser(IAvailableToTheGroupStructuralUnit unit, UserThinModel user);
}
