using DORSANEX.Core.Grid;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Информация об анализе аналитики выпуска
    /// </summary>
    public class OutputAnalyticsInfo
    {
        /// <summary>
        /// Идентификатор изделия
        /// </summary>
        public string ProductCode { get; set; }
        /// <summary>
        /// Название программы изделия
        /// </summary>
        public string ProgramName { get; set; }

        /// <summary>
        /// Название версии технологии
        /// </summary>
        public string TechnologyVersionName { get; set; }

        /// <summary>
        /// Название операции
        /// </summary>
        public string OperationName { get; set; }

        /// <summary>
        /// Результат проверки текста программы
        /// </summary>
        public ProgramTextCheckResult? ProgramTextCheckResult { get; set; }

        /// <summary>
        /// Бракованное количество
        /// </summary>
        public decimal RejectedQuantity { get; set; }

        /// <summary>
        /// Принятое количество
        /// </summary>
        public decimal AcceptedQuantity { get; set; }

        /// <summary>
        /// Неизвестное количество
        /// </summary>
        public decimal UnknownQuantity { get; set; }

        /// <summary>
        /// Количество успешно завершенных циклов,
        /// </summary>
        public int SuccessfullyCompletedCount { get; set; }
    }
}
