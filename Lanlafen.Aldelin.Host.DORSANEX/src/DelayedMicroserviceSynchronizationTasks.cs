using System.Collections.Concurrent;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Microservice settings waiting for synchronization, shared by the host's services and run by
    /// <see cref="DelayedMicroserviceSynchronizationService"/>.
    /// </summary>
    public class DelayedMicroserviceSynchronizationTasks
    {
        /// <summary>
        /// Ids of the settings to synchronize.
        /// </summary>
        public ConcurrentDictionary<long, bool> ForSyncById { get; } = new ConcurrentDictionary<long, bool>();

        /// <summary>
        /// Addresses (scheme and server) of microservices to synchronize.
        /// </summary>
        public ConcurrentDictionary<string, bool> ForSyncByUri { get; } = new ConcurrentDictionary<string, bool>();

        /// <summary>
        /// Last known version of the microservice at each address (scheme and server).
        /// </summary>
        public ConcurrentDictionary<string, System.Version> Versions { get; } = new ConcurrentDictionary<string, System.Version>();
    }

    /// <summary>
    /// How often the delayed synchronization runs.
    /// </summary>
    public class DelayedMicroserviceSynchronizationOptions
    {
        public static DelayedMicroserviceSynchronizationOptions Default { get; } = new DelayedMicroserviceSynchronizationOptions();

        /// <summary>
        /// Pause between two passes over the waiting tasks.
        /// </summary>
        public TimeSpan Period { get; set; } = TimeSpan.FromSeconds(10);
    }
}
