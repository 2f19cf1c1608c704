using System;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary> Сервис обработки исключений каналов </summary>
    public interface IChannelExceptionProcessor
    {
        /// <summary> Преобразует и обрабатывает исключение </summary>
        /// <param name="ex">Исключение</param>
        /// <returns>Результирующее исключение</returns>
        Exception ProcessException(Exception ex);
    }
}
