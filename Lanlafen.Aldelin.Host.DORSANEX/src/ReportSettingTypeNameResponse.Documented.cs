namespace Lanlafen.Aldelin.Host.DORSANEX
{

    /// <summary>
    /// Ответ с типом печатной формы отчёта
    /// </summary>
    public sealed class ReportSettingTypeNameResponse
    {
        /// <summary>
        /// Тип печатной формы отчёта
        /// </summary>
        public NotificationReportType ReportType { get; set; }

        /// <summary>
        /// Модель конструктора печатной формы отчёта
        /// </summary>
        public ExcelNotificationReportViewModel Model { get; set; }
    }
}
