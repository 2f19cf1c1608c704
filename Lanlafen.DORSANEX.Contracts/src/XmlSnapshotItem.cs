using System;
using System.Xml;
using System.Xml.Serialization;

namespace Lanlafen.DORSANEX.Contracts
{
    /// <summary>
    /// The record type represents snapshot item of current state value.
    /// </summary>
    [XmlType("snapshotItem")]
    public class XmlSnapshotItem
    {
        /// <summary>
        /// Driver state identifier which is the source of current state value.
        /// </summary>
        [XmlAttribute("snapshotIdentifier")]
        public Guid SnapshotIdentifier { get; set; }

        /// <summary>
        /// Current state value descriptor.
        /// </summary>
        [XmlAttribute("descriptorName")]
        public string DescriptorName { get; set; }

        /// <summary>
        /// Current state value operation type.
        /// </summary>
        [XmlAttribute("operationType")]
        public SimpleStateProviderOperationType OperationType { get; set; }

        /// <summary>
        /// Current state value.
        /// </summary>
        [XmlAttribute("operationValue")]
        public double OperationValue { get; set; }
    }
}
