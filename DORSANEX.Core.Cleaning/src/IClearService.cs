namespace DORSANEX.Core.Cleaning;

/// <summary>
///     Очистка записей согласно параметрам <see cref="ClearSetting" />
/// </summary>
public interface IClearService
{
    /// <summary>
    ///     Начать отчистку согласно настройкам <see cref="ClearSetting" />
    /// </summary>
    /// <param name="clearEntitySettingId">Id настройки</param>
    /// <returns>Результат отчистки</returns>
    ClearResult Clear(long clearEntitySettingId);

    /// <summary>
    ///     Начать очистку всех сущностей, для которых есть настройки <see cref="ClearSetting" />
    /// </summary>
    IReadOnlyCollection<ClearResult> ClearAll();
}
