using DORSANEX.Core.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Read model of a microservice setting, without its routes.
    /// </summary>
    public class MicroserviceSettingBaseViewModel : IMicroserviceSettingModel, IIdContainer
    {
        public long Id { get; set; }

        public string Name { get; set; }

        public string DisplayName { get; set; }

        public string Version { get; set; }

        public Guid Guid { get; set; }

        public string Host { get; set; }

        public int Port { get; set; }

        public string Scheme { get; set; }

        public DateTimeOffset LastSynchronizationTime { get; set; }

        public MicroserviceSynchronizationState SynchronizationState { get; set; }
    }
}
