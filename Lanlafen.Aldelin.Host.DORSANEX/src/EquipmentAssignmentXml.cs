/*
 * Describes a user's equipment assignments in XML. Each assignment holds one equipment element and
 * three role flags. The collection wraps the assignments with an updateMethod attribute that
 * defaults to Put.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;
using System;
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class EquipmentAssignmentXml
    {
        /// <summary>
        /// A missing flag attribute reads as false, the bool default.
        /// </summary>
        [XmlAttribute("assignAsOperator")]
        public bool AssignAsOperator { get; set; }
        [XmlAttribute("assignAsForeman")]
        public bool AssignAsForeman { get; set; }
        [XmlAttribute("assignAsTechnican")]
        public bool AssignAsTechnican { get; set; }
        [XmlElement("equipment")]
        public EquipmentXml Equipment { get; set; }
    }

    [Serializable]
    public class EquipmentAssignmentXmlCollection
    {
        private EquipmentAssignmentXml[] innerList;
        /// <summary>
        /// Assignments appear as repeated equipmentAssignment elements directly under the
        /// collection element, with no extra wrapper, and their order is kept.
        /// </summary>
        [XmlElement("equipmentAssignment", typeof(EquipmentAssignmentXml), Namespace = XmlNamespaces.Security,
            IsNullable = false)]
        public EquipmentAssignmentXml[] InnerList {
            // Null becomes an empty array on first read, so the getter never returns null.
            get => innerList ??= Array.Empty<EquipmentAssignmentXml>();
            set => innerList = value;
        }
        [XmlAttribute("updateMethod")]
        public ObjectUpdateMethod UpdateMethod { get; set; } = ObjectUpdateMethod.Put;
        public EquipmentAssignmentXmlCollection()
        {
        }

        /// <summary>
        /// Copies the sequence into a new array; a null argument makes ToArray throw
        /// ArgumentNullException.
        /// </summary>
        public EquipmentAssignmentXmlCollection(IEnumerable<EquipmentAssignmentXml> contacts)
        {
            InnerList = contacts.ToArray();
        }
    }
}
