using Lanlafen.DORSANEX.Contracts;

namespace DORSANEX.Adapter.Tests.CommandHandlers.NcSubProgramEvent
{
    /// <summary>
    /// Holder of a downloaded control-program body together with its hash and file format.
    /// </summary>
    public interface IProgramDataOwner
    {
        /// <summary>
        /// Хэш от данных
        /// </summary>
        ulong Hash { get; }

        /// <summary>
        ///     Тело УП или текст ошибки
        /// </summary>
        byte[] Data { get; }

        /// <summary>
        ///     Формат данных
        /// </summary>
        FileFormat Format { get; }
    }
}
