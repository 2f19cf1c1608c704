/*
 * Runs a delegate against a service resolved from a new DI scope, which is created for each call
 * and disposed at the end of it. The scope's IRequestContext is completed only if the delegate
 * returns without throwing. In the async path the token must also still be uncancelled. Void
 * overloads go through the result-returning ones with a placeholder, and token-less overloads pass
 * CancellationToken.None.
 */
namespace DORSANEX.Core.DependencyInjection;

using Microsoft.Extensions.DependencyInjection;

public class InScopeExecutor<TScopedService> : IInScopeExecutor<TScopedService>
{
    private readonly IServiceScopeFactory scopeFactory;
    /// <summary>
    /// Shared placeholder that void overloads return so they can reuse the result-returning path;
    /// callers never see it.
    /// </summary>
    private static readonly object emptyResult = new object();

    public InScopeExecutor(IServiceScopeFactory scopeFactory)
    {
        this.scopeFactory = scopeFactory;
    }

    public void Execute(Action<TScopedService> action)
    {
        ExecuteRead<object>(service =>
        {
            action(service);
            return emptyResult;
        });
    }

    public Task ExecuteAsync(Func<TScopedService, Task> action)
    {
        return ExecuteAsync((service, token) => action(service), CancellationToken.None);
    }

    public Task ExecuteAsync(Func<TScopedService, CancellationToken, Task> action, CancellationToken cancellationToken)
    {
        return ExecuteReadAsync<object>(async (service, token) =>
        {
            await action(service, token).ConfigureAwait(continueOnCapturedContext: false);
            return emptyResult;
        }, cancellationToken);
    }

    public Task<T> ExecuteReadAsync<T>(Func<TScopedService, Task<T>> function)
    {
        return ExecuteReadAsync<T>((service, token) => function(service), CancellationToken.None);
    }

    public T ExecuteRead<T>(Func<TScopedService, T> function)
    {
        using var scope = scopeFactory.CreateScope();
        var service = scope.ServiceProvider.GetRequiredService<TScopedService>();
        var context = scope.ServiceProvider.GetRequiredService<IRequestContext>();

        var result = function(service);

        // Skipped when the delegate throws; the exception passes out and the scope is still
        // disposed.
        context.Complete();

        return result;
    }

    public async Task<T> ExecuteReadAsync<T>(Func<TScopedService, CancellationToken, Task<T>> function, CancellationToken cancellationToken)
    {
        cancellationToken.ThrowIfCancellationRequested();

        using var scope = scopeFactory.CreateScope();

        var service = scope.ServiceProvider.GetRequiredService<TScopedService>();
        var context = scope.ServiceProvider.GetRequiredService<IRequestContext>();

        var result = await function(service, cancellationToken).ConfigureAwait(continueOnCapturedContext: false);

        // If cancellation arrives while the delegate runs, its result is discarded and this throws
        // before Complete, so the work is not marked finished.
        cancellationToken.ThrowIfCancellationRequested();

        context.Complete();

        return result;
    }
}
