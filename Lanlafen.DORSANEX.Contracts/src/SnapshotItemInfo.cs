using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Lanlafen.DORSANEX.Contracts
{
    #region Data contracts
    /// <summary>
    /// The snapshot item of current state values.
    /// </summary>
    [DataContract]
    public class SnapshotItemInfo
    {
        /// <summary>
        /// Driver state identifier which is the source of current state values.
        /// </summary>
        [DataMember]
        public Guid SnapshotIdentifier { get; set; }

        /// <summary>
        /// Driver state value descriptor.
        /// </summary>
        [DataMember]
        public string DescriptorName { get; set; }

        /// <summary>
        /// Current state value operation type.
        /// </summary>
        [DataMember]
        public SimpleStateProviderOperationType OperationType { get; set; }

        /// <summary>
        /// Current state value.
        /// </summary>
        [DataMember]
        public double OperationValue { get; set; }
    }
    #endregion
}
