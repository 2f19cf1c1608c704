/*
 * Broadcasts structural-unit actions to typed subscribers. Register pushes a dto into a shared
 * subject, and each subscription filters by type and defers its handler to the after-transaction
 * executor, running it inside a system session.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using System;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.DORSANEX;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class StructuralUnitNotifier : IStructuralUnitNotifier
    {
        readonly Subject<IStructuralUnitActionDto> subject = new();
        readonly IAfterTransactionExecutor afterTransactionExecutor;
        readonly ILogger<StructuralUnitNotifier> logger;

        /// <summary>
        /// Constructor
        /// </summary>
        public StructuralUnitNotifier(IAfterTransactionExecutor afterTransactionExecutor, ILogger<StructuralUnitNotifier> logger)
        {
            this.afterTransactionExecutor = afterTransactionExecutor;
            this.logger = logger;
        }

        /// <inheritdoc/>
        public IDisposable Subscribe<T>(Action<T> action) where T : IStructuralUnitActionDto
        {
            // Each subscriber receives only dtos of type T; disposing the returned IDisposable
            // ends the subscription.
            return subject.Where((x) => x is T).Subscribe((dto) =>
            {
                // The handler is passed to the after-transaction executor instead of being called
                // synchronously from Register.
                afterTransactionExecutor.Execute((serviceProvider) =>
                {
                    var systemSessionExecutor = serviceProvider.GetRequiredService<ISystemSessionExecutor>();
                    systemSessionExecutor.Execute(() =>
                    {
                        try
                        {
                            action((T)dto);
                        }
                        catch (Exception ex)
                        {
                            // The exception is logged and swallowed, so a failing handler does not
                            // propagate it into the executor.
                            logger.LogError(ex, "Structural unit notify exception");
                        }
                    });
                });
            });
        }

        /// <inheritdoc/>
        public void Register(IStructuralUnitActionDto action)
        {
            // Pushes the action to the subject's current subscriptions; subscriptions made
            // afterwards do not receive it.
            subject.OnNext(action);
        }
    }
}
