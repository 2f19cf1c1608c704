/*
 * Runs a delegate against a TScopedService resolved from a fresh DI scope. The overloads cover
 * sync and async, with or without a result, and an optional cancellation token passed to the
 * delegate.
 */
namespace DORSANEX.Core.DependencyInjection;

public interface IInScopeExecutor<TScopedService>
{
    void Execute(Action<TScopedService> action);
    T ExecuteRead<T>(Func<TScopedService, T> function);

    Task ExecuteAsync(Func<TScopedService, Task> action);

    Task<T> ExecuteReadAsync<T>(Func<TScopedService, Task<T>> function);

    Task ExecuteAsync(Func<TScopedService, CancellationToken, Task> action, CancellationToken cancellationToken);

    Task<T> ExecuteReadAsync<T>(Func<TScopedService, CancellationToken, Task<T>> function, CancellationToken cancellationToken);
}
