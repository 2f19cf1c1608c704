/*
 * Runs one clearing, chosen by its id, and returns an awaitable Task.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public interface IClearJournalRunService
{
    Task RunClear(long id);
}
