/*
 * Runs IClearJournalService.Clear for one journal id on the thread pool through the in-scope
 * executor and returns that task, so a caller can await it or let it run.
 */
using DORSANEX.Core.DependencyInjection;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ClearJournalRunService : IClearJournalRunService
{
    private readonly IInScopeExecutor<IClearJournalService> executor;

    public Task RunClear(long id)
    {
        return Task.Run(() => executor
            .Execute(srv => { srv.Clear(id); }));
    }

    public ClearJournalRunService(IInScopeExecutor<IClearJournalService> executor)
    {
        this.executor = executor;
    }
}
