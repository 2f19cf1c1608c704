/*
 * Runs a caller's delegate against a service resolved from a new dependency-injection scope, with
 * that scope's database session activated under impersonation of the user that the user store
 * returns for a fixed SID. Each call creates the scope and resolves the service, the request
 * context and the session. It then builds and attaches the impersonation context, activates the
 * session, runs the delegate and calls Complete on the request context. The using blocks then
 * dispose the activation, the impersonation and the scope in reverse order. Overloads without a
 * result or token funnel into ExecuteRead or the token-taking ExecuteReadAsync, so every path
 * shares this sequence.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using DORSANEX.Core;
using DORSANEX.Core.DependencyInjection;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.Localization;
using Microsoft.Extensions.DependencyInjection;
using Lanlafen.Aldelin.Host.Security;

namespace DORSANEX.Adapter.Domain
{
    /// <summary>
    /// Dorsanex host executor.
    /// The executor that runs the task in the scope of the transaction with the domain with impersonation (SID)
    /// </summary>
    /// <typeparam name="TScopedService">Service type.</typeparam>
    public class DorsanexHostInScopeExecutor<TScopedService> : IInScopeExecutor<TScopedService>
    {
        /// <summary>
        /// Every call passes this SID to the user store, so all delegates run as that one user
        /// whoever the caller is.
        /// </summary>
        private const string RootAdminSid = "BA79F2C8-B7A3-42BB-98FE-2D134888E5AF";
        /// <summary>
        /// Placeholder that the void overloads return so they can reuse the result-returning paths;
        /// its value is never read.
        /// </summary>
        private static readonly object emptyResult = new object();
        private readonly IServiceScopeFactory scopeFactory;
        private readonly IUserStore userStore;

        public DorsanexHostInScopeExecutor(IServiceScopeFactory scopeFactory, IUserStore userStore)
        {
            this.scopeFactory = scopeFactory;
            this.userStore = userStore;
        }

        /// <inheritdoc />
        public void Execute(Action<TScopedService> action)
        {
            var _ = ExecuteRead(service =>
            {
                action(service);
                return emptyResult;
            });
        }

        #region Without result

        /// <inheritdoc />
        public Task ExecuteAsync(Func<TScopedService, Task> action)
        {
            // The lambda drops the token it is given, and CancellationToken.None is passed in, so
            // this overload never cancels.
            return ExecuteAsync((service, token) => action(service), CancellationToken.None);
        }

        /// <inheritdoc />
        public Task ExecuteAsync(Func<TScopedService, CancellationToken, Task> action, CancellationToken cancellationToken)
        {
            return ExecuteReadAsync(async (service, token) =>
            {
                await action(service, token);
                return emptyResult;
            }, cancellationToken);
        }

        #endregion

        #region With result

        /// <inheritdoc />
        public Task<T> ExecuteReadAsync<T>(Func<TScopedService, Task<T>> function)
        {
            return ExecuteReadAsync((service, token) => function(service), CancellationToken.None);
        }

        /// <inheritdoc />
        public T ExecuteRead<T>(Func<TScopedService, T> function)
        {
            _ = function ?? throw new ArgumentNullException(nameof(function));

            // to ensure that the current culture is retrieved from the CurrentOperationScope
            _ = LocalizationManager.CurrentCulture;

            using (var scope = scopeFactory.CreateScope())
            {
                var service = scope.ServiceProvider.GetRequiredService<TScopedService>();
                var context = scope.ServiceProvider.GetRequiredService<IRequestContext>();
                T result;
                var session = scope.ServiceProvider.GetRequiredService<IDatabaseContext>().Session;
                var userInfo = userStore.GetUserInfoBySid(RootAdminSid, false, session);
                using (var impersonationContext = new ImpersonationContext(session, userInfo, (CultureInfo)null))
                {
                    // The impersonation context is attached to the session before activation, so
                    // it is already in place for the whole delegate.
                    session.Extensions.Set<ImpersonationContext>(impersonationContext);
                    using (session.Activate())
                    {
                        result = function(service);
                        // Reached only when the delegate returns without throwing. An exception
                        // skips Complete, while the using blocks still dispose the activation, the
                        // impersonation and the scope.
                        context.Complete();
                    }
                }

                return result;
            }
        }

        /// <inheritdoc />
        public async Task<T> ExecuteReadAsync<T>(Func<TScopedService, CancellationToken, Task<T>> function, CancellationToken cancellationToken)
        {
            _ = function ?? throw new ArgumentNullException(nameof(function));
            // Checked before the scope is created, so an already-cancelled token costs no scope,
            // no lookups and no impersonation.
            cancellationToken.ThrowIfCancellationRequested();

            using (var scope = scopeFactory.CreateScope())
            {
                var service = scope.ServiceProvider.GetRequiredService<TScopedService>();
                var context = scope.ServiceProvider.GetRequiredService<IRequestContext>();
                T result;
                var session = scope.ServiceProvider.GetRequiredService<IDatabaseContext>().Session;
                var userInfo = userStore.GetUserInfoBySid(RootAdminSid, false, session);
                using (var impersonationContext = new ImpersonationContext(session, userInfo, (CultureInfo)null))
                {
                    session.Extensions.Set<ImpersonationContext>(impersonationContext);
                    using (session.Activate())
                    {
                        result = await function(service, cancellationToken);
                        // If cancellation was requested while the delegate ran, this throws.
                        // Complete is then skipped and the result is discarded, even though the
                        // delegate finished.
                        cancellationToken.ThrowIfCancellationRequested();
                        context.Complete();
                    }
                }

                return result;
            }
        }

        #endregion
    }
}
