/*
 * Maps each interval choice to its length in milliseconds, e.g. Sec10 gives 10000.
 */
namespace Lanlafen.DORSANEX.Host.Contracts;

public static class DownloadProgramRetriesIntervalHelper
{
    public static int ToMilliseconds(this DownloadProgramRetriesInterval downloadProgramRettiesIntervals)
    {
        switch (downloadProgramRettiesIntervals)
        {
            case DownloadProgramRetriesInterval.Sec3:
                return 3000;
            case DownloadProgramRetriesInterval.Sec5:
                return 5000;
            case DownloadProgramRetriesInterval.Sec10:
                return 10000;
            case DownloadProgramRetriesInterval.Sec15:
                return 15000;
            default:
                // Values outside the four members, such as an out-of-range cast, fall back to the
                // shortest interval, 3000 ms.
                return 3000;
        }
    }
}
