/*
 * Base manager for one external interface. It keeps its configuration and, while enabled, the
 * running instance, inside an `ExternalInterfaceContainer` that is replaced as a whole on every
 * enable, disable or configuration update. Each of those operations checks the container once
 * before and again after taking a single-slot semaphore, so concurrent callers cannot enable twice
 * or update an enabled interface. After a successful change the lock is released and the notifier
 * is told about a global configuration change. `EnableInBackground` queues a request on a channel
 * whose handler runs `Enable` and only logs the result. Subclasses may override `Validate` to
 * reject a configuration before `Update` touches any state.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.DORSANEX.Common
{
    public abstract class BaseExternalInterfaceManager<TConfig, TInterface> : 
        IExternalInterfaceManager<TConfig>
        where TInterface : class, IExternalInterface
    {
        protected readonly IExternalInterfaceFactory<TConfig, TInterface> factory;

        protected readonly IConfigurationChangedNotifier notifier;

        private readonly ILogger logger;

        /// <summary>
        /// Carries background-enable requests; the comparator reports any two queued values as
        /// equal, so requests are never told apart by value.
        /// </summary>
        private readonly ChannelManager<bool> channelManager;

        /// <summary>
        /// Count of one: only one enable, disable or update replaces the container at a time.
        /// </summary>
        protected SemaphoreSlim semaphore = new SemaphoreSlim(1);

        protected ExternalInterfaceContainer<TConfig, TInterface> container;

        public BaseExternalInterfaceManager(
            IExternalInterfaceFactory<TConfig, TInterface> factory,
            IConfigurationChangedNotifier notifier,
            ILogger logger)
        {
            this.factory = factory;
            this.notifier = notifier;
            this.logger = logger;
            // The manager starts disabled, holding the factory's default configuration and no
            // instance.
            container = new ExternalInterfaceContainer<TConfig, TInterface>(factory.BuildDefaultConfig());

            var taskStrategy = new SingleElementWithValueTaskStrategy<bool>(EnableInBackground,
                logger,
                comparator: AllItemsAreSame);

            channelManager = new ChannelManager<bool>(taskStrategy, logger);
        }

        /// <summary>
        /// The bool value is ignored. Failures, including "already enabled", are logged and never
        /// reach the caller who queued the request.
        /// </summary>
        private async ValueTask EnableInBackground(bool _, CancellationToken token)
        {
            logger.LogInformation("Enabling external interface {interface} in background", typeof(TInterface));

            try
            {
                await Enable(token);
                logger.LogInformation("External interface {interface} was successfully enabled in background", typeof(TInterface));
            }
            catch (Exception ex)
            {
                logger.LogError(ex, "Unable to enable external interface {interface} in background", typeof(TInterface));
            }
        }

        private void NotifyAboutChanges()
        {
            notifier.InvalidateConfigurationGlobalChange();
        }

        private static bool AllItemsAreSame(bool arg1, bool arg2) => true;

        /// <summary>
        /// Returns immediately and ignores whether the request was accepted.
        /// </summary>
        public void EnableInBackground() => channelManager.TryEnqueue(true);

        public ExternalInterfaceState GetState() => container.GetCurrentState();

        /// <summary>
        /// The first check is a cheap exit outside the lock. The second is needed because another
        /// caller may have enabled the interface while this one waited. Disposing the current
        /// container has no instance to dispose, since it is disabled. If `factory.Build` throws,
        /// the disabled container stays in place, the semaphore is still released and no
        /// notification is sent.
        /// </summary>
        public async Task<ExternalInterfaceState> Enable(CancellationToken token)
        {
            if (container.Enabled) {
                throw new InvalidOperationException("Interface is already enabled");
            }

            await semaphore.WaitAsync(token);

            ExternalInterfaceState currentState;
            try
            {
                if (container.Enabled) {
                    throw new InvalidOperationException("Interface is already enabled");
                }
            
                await container.DisposeAsync();
                var config = container.Config;
                var instance = await factory.Build(container.Config, token);
                container = new ExternalInterfaceContainer<TConfig, TInterface>(config, instance);
                currentState = container.GetCurrentState();
            }
            finally {
                semaphore.Release();
            }

            NotifyAboutChanges();
            return currentState;
        }

        /// <summary>
        /// An already disabled interface returns its state without locking or notifying. Otherwise
        /// the running instance is disposed and the same configuration moves into a new disabled
        /// container.
        /// </summary>
        public async Task<ExternalInterfaceState> Disable(CancellationToken token)
        {
            if (!container.Enabled) {
                return container.GetCurrentState();
            }
        
            await semaphore.WaitAsync(token);

            ExternalInterfaceState currentState;
            try
            {
                if (!container.Enabled) {
                    return container.GetCurrentState();
                }

                await container.DisposeAsync();
                container = new ExternalInterfaceContainer<TConfig, TInterface>(container.Config);
                currentState = container.GetCurrentState();
            }
            finally {
                semaphore.Release();
            }

            NotifyAboutChanges();
            return currentState;
        }

        public TConfig GetConfig() => container.Config;

        /// <summary>
        /// `Validate` runs before the lock, so a rejected configuration throws without changing
        /// anything. A null configuration makes the new container's constructor throw, which leaves
        /// the old container in place.
        /// </summary>
        public async Task<TConfig> Update(TConfig configuration, CancellationToken token)
        {
            if (container.Enabled) {
                throw new InvalidOperationException("Interface is enabled. Update is disallowed");
            }

            Validate(configuration);

            await semaphore.WaitAsync(token);

            TConfig config;
            try
            {
                if (container.Enabled) {
                    throw new InvalidOperationException("Interface is enabled. Update is disallowed");

                }
            
                await container.DisposeAsync();
                container = new ExternalInterfaceContainer<TConfig, TInterface>(configuration);
                config = container.Config;
            }
            finally {
                semaphore.Release();
            }

            NotifyAboutChanges();
            return config;
        }

        protected virtual void Validate(TConfig newConfig)
        {
        }

        /// <summary>
        /// The channel manager is torn down before the container, so queued background work is shut
        /// down before the interface instance is disposed.
        /// </summary>
        public async ValueTask DisposeAsync()
        {
            await channelManager.DisposeAsync();
            await container.DisposeAsync();
        }

        public void Dispose()
        {
            // Blocks the calling thread on the async dispose. `Preserve` lets the `ValueTask` be
            // waited on through `GetAwaiter().GetResult()`.
            DisposeAsync().Preserve().GetAwaiter().GetResult();
        }
    }
}
