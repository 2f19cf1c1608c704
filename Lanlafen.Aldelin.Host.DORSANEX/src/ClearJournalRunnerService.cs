/*
 * Starts a journal clear on a thread-pool thread, resolving the clearing service inside its own
 * scope; the returned task ends when Clear returns.
 */
using DORSANEX.Core.DependencyInjection;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ClearJournalRunnerService : IClearJournalRunnerService
{
    private readonly IInScopeExecutor<IClearJournalService> executor;

    public Task RunClear(long id)
    {
        return Task.Run(() => executor.Execute(scopedService => scopedService.Clear(id)));
    }

    public ClearJournalRunnerService(IInScopeExecutor<IClearJournalService> executor)
    {
        this.executor = executor;
    }
}
