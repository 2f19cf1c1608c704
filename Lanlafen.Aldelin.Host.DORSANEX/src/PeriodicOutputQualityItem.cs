using System;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Информация о периодичном качестве
    /// </summary>
    public class PeriodicOutputQualityItem
    {
        /// <summary>
        /// Начало периода
        /// </summary>
        public DateTimeOffset Start { get; set; }

        /// <summary>
        /// Качество продукции за период/дату
        /// </summary>
        public ReleaseQualityMark Quality { get; set; }

        /// <summary>
        /// Количество
        /// </summary>
        public decimal Quantity { get; set; }

        /// <summary>
        /// Начало периода строкой
        /// </summary>

        public string StartString { get; set; }
    }
}
