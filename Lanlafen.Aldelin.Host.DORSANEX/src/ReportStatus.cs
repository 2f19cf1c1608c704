/*
 * Report run states from Unknown at zero through Completed at nine, including cancellation and
 * failure steps.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public enum ReportStatus
{
	Unknown = 0,
	Starting = 1,
	Running = 2,
	Timeout = 3,
	CancellationRequested = 4,
	Cancelling = 5,
	Cancelled = 6,
	Failed = 7,
	Downloading = 8,
	Completed = 9,
}
