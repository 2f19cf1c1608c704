using DORSANEX.Core.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Input model of a microservice setting edited by the user: only its address.
    /// </summary>
    public class MicroserviceSettingInputModel : IMicroserviceSettingInputModel
    {
        public long Id { get; set; }

        public string Host { get; set; }

        public int Port { get; set; }

        public string Scheme { get; set; }
    }

    /// <summary>
    /// Input model of a microservice the host registers itself (from its options or install
    /// configuration): the address and the name it is known by.
    /// </summary>
    public class MicroserviceSettingInternalInputModel
    {
        public string Name { get; set; }

        public string Host { get; set; }

        public int Port { get; set; }

        public string Scheme { get; set; }
    }

    /// <summary>
    /// Input model written by the synchronization: the address plus what the microservice's
    /// descriptor tells.
    /// </summary>
    public class MicroserviceSettingDescriptorInputModel : IMicroserviceSettingModel, IIdContainer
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
