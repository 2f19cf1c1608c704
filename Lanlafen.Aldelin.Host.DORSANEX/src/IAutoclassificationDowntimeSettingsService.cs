using System;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Интерфейс сервиса настроек автоклассификации простоев
/// </summary>
public interface IAutoclassificationDowntimeSettingsService : IDisposable
{
    /// <summary>
    /// "Присоединить налаки" к родителю
    /// </summary>
    /// <param name="id">идентификатор настроек автоклассификации простоев</param>
    public void AttachToParent(long id);

    /// <summary>
    /// "Отсоединить" настройки от родителя
    /// </summary>
    /// <param name="id">идентификатор настроек автоклассификации простоев</param>
    public void DetachFromParent(long id);

    /// <summary>
    /// Получить параметры автоклассификации простоев
    /// </summary>
    /// <param name="id">Идентификатор настроек</param>
    /// <returns>Параметры автоклассификации простоев</returns>
    AutoclassificationDowntimeSettingsViewModel Get(long id);

    /// <summary>
    /// Получить параметры автоклассификации для системы
    /// </summary>
    /// <returns>Параметры автоклассификации простоев</returns>
    AutoclassificationDowntimeSettingsViewModel GetSystemSettings();

    /// <summary>
    /// Обновить параметры параметры автоклассификации простоев
    /// </summary>
    /// <param name="id">Идентификатор настроек</param>
    /// <param name="inputModel">Параметры автоклассификации простоев</param>
    public void Update(long id, AutoclassificationDowntimeSettingsInputModel inputModel);

    /// <summary>
    /// Сбросить настройки автоклассификации простоев предприятия
    /// </summary>
    /// <param name="id">Идентификатор настроек</param>
    public void ResetEnterpriseSettings(long id);
}
