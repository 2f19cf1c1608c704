/*
 * Wraps an ISignalRClient in a DispatchProxy that forwards every interface call to the inner
 * client. It counts sent and failed notifications per subscription type name. Calls that return a
 * Task are counted when the task finishes; other calls are counted right after they return.
 */
using System;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading.Tasks;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class SignalRClientMetricsProxy : DispatchProxy
    {
        private ISignalRClient innerClient;
        private string subscriptionTypeName;

        /// <summary>
        /// DispatchProxy needs a parameterless constructor, so the inner client and type name are
        /// assigned after creation. The returned object derives from this class, which is why the
        /// cast works.
        /// </summary>
        public static ISignalRClient Create(ISignalRClient innerClient, string subscriptionTypeName)
        {
            var proxy = Create<ISignalRClient, SignalRClientMetricsProxy>();
            SignalRClientMetricsProxy signalRClientMetricsProxy = (SignalRClientMetricsProxy)proxy;
            signalRClientMetricsProxy.innerClient = innerClient;
            signalRClientMetricsProxy.subscriptionTypeName = subscriptionTypeName;
            return proxy;
        }

        protected override object Invoke(MethodInfo targetMethod, object[] args)
        {
            if (targetMethod == null)
            {
                throw new ArgumentNullException(nameof(targetMethod));
            }
            if (innerClient == null)
            {
                throw new InvalidOperationException("SignalRClientMetricsProxy is not configured.");
            }
            try
            {
                var result = targetMethod.Invoke(innerClient, args);
                // The caller gets the tracking task in place of the original task, so awaiting it
                // sees the same completion or fault.
                if (result is Task task)
                {
                    return TrackTaskAsync(task);
                }
                SignalRSubscriptionsPerformanceCounters.IncrementTypeNotificationSent(subscriptionTypeName);
                return result;
            }
            catch (TargetInvocationException tie)
            {
                SignalRSubscriptionsPerformanceCounters.IncrementTypeNotificationError(subscriptionTypeName);
                // Reflection wraps exceptions from the inner method in TargetInvocationException.
                // This line rethrows the inner exception with its original stack trace, and Throw
                // never returns, so the following return is not reached.
                ExceptionDispatchInfo.Capture(tie.InnerException ?? tie).Throw();
                return null;
            }
            catch
            {
                SignalRSubscriptionsPerformanceCounters.IncrementTypeNotificationError(subscriptionTypeName);
                throw;
            }
        }

        private async Task TrackTaskAsync(Task task)
        {
            try
            {
                await task.ConfigureAwait(false);
                SignalRSubscriptionsPerformanceCounters.IncrementTypeNotificationSent(subscriptionTypeName);
            }
            catch
            {
                SignalRSubscriptionsPerformanceCounters.IncrementTypeNotificationError(subscriptionTypeName);
                throw;
            }
        }
    }
}
