using DORSANEX.Core.Cleaning;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary> Сервис удаления индикаторов. </summary>
    public interface IClearIndicatorService
    {
        /// <summary> Удаляет данные индикаторов  за заданный период (с текущей даты - количество дней) </summary>
        /// <param name="path"> Путь до папки. </param>
        /// <param name="daysCount"> Количество дней для хранения данных индикатора. </param>
        ClearResult Clear(string path, long daysCount);
    }
}
