/*
 * Runs a callback with the root service provider at one of two times. If the current thread has an
 * ORM session, the callback waits until that session's outermost transaction completes. If there
 * is no session, it starts right away on a thread-pool task. Both overloads branch the same way,
 * and the stateful one carries a caller value through to the action.
 */
using System;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.Security;

public class AfterTransactionExecutor : IAfterTransactionExecutor
{
    private readonly IServiceProvider serviceProvider;
    private readonly ILogger<AfterTransactionExecutor> logger;

    public void Execute(Action<IServiceProvider> action)
    {
        if (Session.Current != null)
        {
            // The lambda ignores its argument, so null is passed as the state.
            Session.Current.ExecuteAsyncAfterOutermostTransactionCompleted(
                _ => action.Invoke(serviceProvider),
                null);
        }
        else
        {
            // Without a session there is nothing to wait for, so the task starts and is not
            // awaited. Exceptions are caught and logged inside because no caller ever observes
            // this task.
            Task.Run(
                () =>
                {
                    try
                    {
                        action.Invoke(serviceProvider);
                    }
                    catch (Exception exception)
                    {
                        logger.LogError(exception, "Error executing action after transaction:");
                    }
                });
        }
    }

    public void Execute<TState>(Action<IServiceProvider,TState> action, TState state)
    {
        if (Session.Current != null)
        {
            // The state passes through the session API as an object and is cast back to TState
            // inside the callback.
            Session.Current.ExecuteAsyncAfterOutermostTransactionCompleted(
                x => action.Invoke(serviceProvider, (TState)x), state);
        }
        else
        {
            Task.Run(
                () =>
                {
                    try
                    {
                        action.Invoke(serviceProvider, state);
                    }
                    catch (Exception exception)
                    {
                        logger.LogError(exception, "Error executing action after transaction:");
                    }
                });
        }
    }

    public AfterTransactionExecutor(IServiceProvider serviceProvider, ILogger<AfterTransactionExecutor> logger)
    {
        this.serviceProvider = serviceProvider;
        this.logger = logger;
    }
}
