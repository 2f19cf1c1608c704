using DORSANEX.Adapter.Tests.CommandHandlers.NcSubProgramEvent;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Сервис для сравнения тела файла.
    /// </summary>
    public interface IControlProgramUploadProgramComparerService
    {
        /// <summary>
        /// Проверяет равенство тела двух файлов.
        /// Данные в Загружаемой программе(<see cref="ControlProgramUploadDataModel.UploadProgramData"/>) и формат (<see cref="FileFormat"/>) должны быть корректными!
        /// </summary>
        /// <param name="file">Загружаемый файл</param>
        /// <param name="fileFormat">Формат загружаемого файла</param>
        /// <param name="downloadProgramData">два экземпляра программы, которые нужно сравнить</param>
        bool IsSameFileBody(File file, FileFormat fileFormat, IProgramDataOwner downloadProgramData);
    }
}
