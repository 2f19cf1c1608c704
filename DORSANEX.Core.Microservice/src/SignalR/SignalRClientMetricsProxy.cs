/*
 * Wraps a SignalR client interface in a runtime DispatchProxy that forwards each call to the real
 * client and records NotificationSent or NotificationFailed under a subscription type name.
 * Instances must come from CreateProxy, which fills the three fields that Invoke checks before
 * forwarding anything. For calls that return a Task, the outcome is recorded when the task
 * finishes, not when the call returns.
 */
using System;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading.Tasks;

namespace DORSANEX.Core.Microservice.SignalR;

internal class SignalRClientMetricsProxy<TClient> : DispatchProxy where TClient : class
{
    private TClient innerClient = default!;
    private ISignalRSubscriptionsMetrics metrics = default!;
    private string subscriptionTypeName = default!;

    public static TClient CreateProxy(TClient innerClient, string subscriptionTypeName, ISignalRSubscriptionsMetrics metrics)
    {
        var proxy = Create<TClient, SignalRClientMetricsProxy<TClient>>();
        // Create returns the interface type, so the cast goes through object to reach this class's
        // private fields on the same instance.
        var dispatchProxy = (SignalRClientMetricsProxy<TClient>)(object)proxy;
        dispatchProxy.innerClient = innerClient;
        dispatchProxy.subscriptionTypeName = subscriptionTypeName;
        dispatchProxy.metrics = metrics;
        return proxy;
    }

    protected override object? Invoke(MethodInfo? targetMethod, object?[]? args)
    {
        ArgumentNullException.ThrowIfNull(targetMethod, nameof(targetMethod));
        if (innerClient == null || metrics == null || subscriptionTypeName == null)
        {
            throw new InvalidOperationException("SignalRClientMetricsProxy is not configured.");
        }

        try
        {
            var result = targetMethod.Invoke(innerClient, args);
            if (result is Task task)
            {
                // The caller receives the tracking task in place of the original, so awaiting it
                // still surfaces the client's exception after the failure is counted.
                return TrackTaskAsync(task);
            }
            metrics.NotificationSent(subscriptionTypeName);
            return result;
        }
        catch (TargetInvocationException ex)
        {
            metrics.NotificationFailed(subscriptionTypeName);
            // Rethrows the client's own exception with its original stack trace instead of the
            // reflection wrapper. The return after it only satisfies the compiler.
            ExceptionDispatchInfo.Capture(ex.InnerException ?? ex).Throw();
            return null;
        }
        catch
        {
            metrics.NotificationFailed(subscriptionTypeName);
            throw;
        }
    }

    private async Task TrackTaskAsync(Task task)
    {
        try
        {
            await task.ConfigureAwait(false);
            metrics.NotificationSent(subscriptionTypeName);
        }
        catch
        {
            metrics.NotificationFailed(subscriptionTypeName);
            throw;
        }
    }
}
