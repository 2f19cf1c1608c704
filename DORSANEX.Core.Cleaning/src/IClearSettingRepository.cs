#region Usings

using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.Grid;

#endregion

namespace DORSANEX.Core.Cleaning;

/// <summary>
///     Репозиторий <see cref="ClearSetting" />
/// </summary>
public interface IClearSettingRepository : IRepositoryBase<ClearSettingViewModel, ClearSettingInputModel>
{
    /// <summary>
    ///     Получить грид
    /// </summary>
    /// <param name="gridRequestOptions">Настройки грида</param>
    /// <param name="renamer">Ренамер имени свойства</param>
    /// <param name="localizer">Локализатор значений свойств</param>
    /// <returns>Результат запроса для грида</returns>
    GridRequestResult<ClearSettingViewModel> GetGrid(GridRequestOptions gridRequestOptions,
        Func<string, string> renamer = null, Func<Enum, string> localizer = null);
}
