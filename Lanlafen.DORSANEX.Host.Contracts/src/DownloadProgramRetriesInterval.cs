/*
 * Retry interval choices in seconds, stored as zero-based ordinal values.
 */
namespace Lanlafen.DORSANEX.Host.Contracts;

public enum DownloadProgramRetriesInterval
{
    Sec3 = 0,
    Sec5 = 1,
    Sec10 = 2,
    Sec15 = 3
}
