/*
 * Data contract keyed by a driver Guid, holding two machine flags and the last good and failed
 * response timestamps. Every property is a DataMember, so all five are serialized.
 */
using System;
using System.Runtime.Serialization;

namespace Lanlafen.DORSANEX.Contracts
{
    [DataContract]
    public class MachineStateInfo
    {
        [DataMember]
        public Guid DriverIdentifier { get; set; }
        [DataMember]
        public bool IsMachineDown { get; set; }
        [DataMember]
        public bool IsMachineDirtyState { get; set; }
        [DataMember]
        public DateTime MachineGoodResponseTimeStamp { get; set; }
        [DataMember]
        public DateTime MachineFailedResponseTimeStamp { get; set; }
    }
}
