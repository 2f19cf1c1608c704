/*
 * Contract to start clearing one journal setting by its id, returning a Task.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public interface IClearJournalRunnerService
{
    public Task RunClear(long id);
}
