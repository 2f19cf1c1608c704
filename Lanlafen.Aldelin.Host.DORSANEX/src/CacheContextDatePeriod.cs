using System;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Представляет часть периода запроса данных кэширующего контекста.
    /// </summary>
    public class CacheContextDatePeriod
    {
        /// <summary>
        /// Представляет дату начала части периода.
        /// </summary>
        public DateTimeOffset Start { get; set; }

        /// <summary>
        /// Представляет дату окончания части периода.
        /// </summary>
        public DateTimeOffset End { get; set; }

        /// <summary>
        /// Представляет дату начала кэшируемого промежутка.
        /// </summary>
        public DateTimeOffset? CacheStart { get; set; }

        /// <summary>
        /// Представляет дату окончания кэшируемого промежутка.
        /// </summary>
        public DateTimeOffset? CacheEnd { get; set; }
    }
}
