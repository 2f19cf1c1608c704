/*
 * Runs actions that receive a service provider, optionally with caller state.
 */
using System;

namespace Lanlafen.Aldelin.Host.Security;

public interface IAfterTransactionExecutor
{
    void Execute(Action<IServiceProvider> action);

    void Execute<TState>(Action<IServiceProvider, TState> action, TState state);
}
