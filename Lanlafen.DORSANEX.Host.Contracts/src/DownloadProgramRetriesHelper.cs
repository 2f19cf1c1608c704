/*
 * Turns the zero-based retry choice into an attempt count, e.g. Retries3, stored as 2, gives 3.
 */
namespace Lanlafen.DORSANEX.Host.Contracts;

public static class DownloadProgramRetriesHelper
{
    public static int GetRetriesCount(this DownloadProgramRetries downloadProgramRetries)
    {
        switch (downloadProgramRetries)
        {
            case DownloadProgramRetries.Retries1:
                return 1;
            case DownloadProgramRetries.Retries2:
                return 2;
            case DownloadProgramRetries.Retries3:
                return 3;
            case DownloadProgramRetries.Retries4:
                return 4;
            case DownloadProgramRetries.Retries5:
                return 5;
            default:
                // Any value outside the five members, such as a cast integer, falls back to one
                // attempt.
                return 1;

        }
    }
}
