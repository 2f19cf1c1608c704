namespace DORSANEX.Adapter.Tests.CommandHandlers.NcSubProgramEvent
{
    /// <summary>
    /// Holder of an error text recorded instead of a program body, with its hash.
    /// </summary>
    public interface IProgramDataErrorOwner
    {
        /// <summary>
        /// Хэш от данных
        /// </summary>
        ulong Hash { get; }

        /// <summary>
        ///     Тело ошибки
        /// </summary>
        string Data { get; }
    }
}
