/*
 * Response that pairs a notification report type with its Excel report view model.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public sealed class ReportSettingTypeNameResponse
    {
        public NotificationReportType ReportType { get; set; }
        public ExcelNotificationReportViewModel Model { get; set; }
    }
}
