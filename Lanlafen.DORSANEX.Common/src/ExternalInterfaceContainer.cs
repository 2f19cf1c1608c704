/*
 * Holds a configuration and, only when enabled, the interface instance built from it. `Enabled` is
 * fixed by which constructor is used and never changes afterwards, so callers swap in a new
 * container instead of mutating one.
 */
using System;
using System.Threading.Tasks;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.DORSANEX.Common
{
    public class ExternalInterfaceContainer<TConfig, TInterfaceInstance> : IAsyncDisposable
        where TInterfaceInstance : class, IExternalInterface
    {
        public ExternalInterfaceContainer(TConfig config)
        {
            ArgumentNullException.ThrowIfNull(config, nameof(config));

            Enabled = false;
            Config = config;
        }

        /// <summary>
        /// Requires a non-null instance, so an enabled container always has one.
        /// </summary>
        public ExternalInterfaceContainer(TConfig config, TInterfaceInstance interfaceInstance)
        {
            ArgumentNullException.ThrowIfNull(config, nameof(config));
            ArgumentNullException.ThrowIfNull(interfaceInstance, nameof(interfaceInstance));

            Enabled = true;
            Config = config;
            InterfaceInstance = interfaceInstance;
        }

        public TConfig Config { get; }

        public bool Enabled { get; }

        public TInterfaceInstance InterfaceInstance { get; }

        /// <summary>
        /// A disabled container completes at once; `Enabled` remains true after disposing an
        /// instance.
        /// </summary>
        public ValueTask DisposeAsync() => InterfaceInstance?.DisposeAsync() ?? ValueTask.CompletedTask;

        /// <summary>
        /// A disabled container reports not enabled, not running and a null error message.
        /// </summary>
        public ExternalInterfaceState GetCurrentState() =>
            new(Enabled, InterfaceInstance?.IsRunning ?? false, InterfaceInstance?.GetExceptionMessage());
    }
}
