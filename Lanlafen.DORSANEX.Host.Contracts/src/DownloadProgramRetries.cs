/*
 * Retry count choices stored zero-based: RetriesN has the value N minus one.
 */
namespace Lanlafen.DORSANEX.Host.Contracts;

public enum DownloadProgramRetries
{
    Retries1 = 0,
    Retries2 = 1,
    Retries3 = 2,
    Retries4 = 3,
    Retries5 = 4
}
