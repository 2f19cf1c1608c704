/*
 * Holds a stored messenger instance keyed by Id, and a separate registration shape with name,
 * instance id and a confirmation flag.
 */
using DORSANEX.Core.Contracts;
using System.Runtime.Serialization;

namespace DORSANEX.Messenger.Dto
{
    public class MessengerInstance : IIdContainer
    {
        public long Id { get; set; }
        public string? InstanceId { get; set; }
        /// <summary>
        /// Serializers that honour IgnoreDataMember, such as DataContractSerializer, leave this
        /// out.
        /// </summary>
        [IgnoreDataMember]
        public string? InstanceSecret { get; set; }
        public string? Name { get; set; }
    }

    public class MessengerInstanceRegistration
    {
        public string? Name { get; set; }
        public string? InstanceId { get; set; }
        public bool Confirmed { get; set; }
    }
}
