/*
 * Lets subscribers react to items of type T pushed into a shared Rx Subject. Each callback runs
 * through the after-transaction executor and, inside it, a system session. Both Subscribe
 * overloads drop null items, optionally apply a caller filter, and wrap the call so an exception
 * is logged with T's name instead of escaping the subscription. Disposing the returned handle ends
 * the subscription.
 */
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public abstract class SubscriptionServiceBase<T>
        where T : class
    {
        private readonly IAfterTransactionExecutor afterTransactionExecutor;

        /// <summary>
        /// Protected, so derived classes can reach it; all subscriptions made through this instance
        /// observe the same subject.
        /// </summary>
        protected readonly Subject<T> subject = new Subject<T>();
        protected readonly ILogger logger;

        public SubscriptionServiceBase(IServiceProvider serviceProvider, ILogger logger)
        {
            afterTransactionExecutor = serviceProvider.GetRequiredService<IAfterTransactionExecutor>();
            this.logger = logger;
        }

        public virtual IDisposable Subscribe(Action<T> action)
        {
            return subject
                .Where(x => x != null)
                .Subscribe(dto =>
                {
                    try
                    {
                        // The item is passed to Execute as a separate argument and comes back as
                        // the lambda's dto parameter, together with a service provider used to
                        // resolve ISystemSessionExecutor. Only exceptions thrown while Execute
                        // runs reach the catch below.
                        afterTransactionExecutor.Execute(
                            (serviceProvider, dto) => serviceProvider
                                .GetRequiredService<ISystemSessionExecutor>()
                                .Execute(() => action(dto)),
                            dto);
                    }
                    catch (Exception e)
                    {
                        logger.LogError(e, "Error while '{typeName}' subscribe action invocation.", typeof(T).Name);
                    }
                });
        }

        public virtual IDisposable Subscribe(Func<T, bool> filter, Action<T> action)
        {
            return subject
                .Where(x => x != null)
                .Where(filter)
                .Subscribe(dto =>
                {
                    try
                    {
                        afterTransactionExecutor.Execute(
                            (serviceProvider, dto) => serviceProvider
                                .GetRequiredService<ISystemSessionExecutor>()
                                    .Execute(() => action(dto)),
                            dto);
                    }
                    catch (Exception e)
                    {
                        logger.LogError(e, "Error while '{typeName}' subscribe action invocation.", typeof(T).Name);
                    }
                });
        }
    }
}
