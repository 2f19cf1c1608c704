/*
 * Notification report formats; Excel, at zero, is the only member and therefore the default.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public enum NotificationReportType
{
	Excel = 0,
}
