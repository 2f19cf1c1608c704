/*
 * Describes one production-order task result for XML exchange by extending the shared task-result
 * base. Every property here maps to an XML attribute rather than a child element, so each value is
 * written as attribute text on a single taskResultProductionOrder element.
 */
using System.Xml.Serialization;

using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX.ImportExport
{
    /// <summary>
    /// XmlType sets the XML type name that the serializer uses for this subclass of the task-result
    /// base.
    /// </summary>
    [XmlType("taskResultProductionOrder")]
    public class XmlTaskResultProductionOrder : XmlTaskResultBase
    {
        [XmlAttribute("id")]
        public long Id { get; set; }

        [XmlAttribute("identifier")]
        public string ExternalIdentifier { get; set; }

        [XmlAttribute("name")]
        public string Name { get; set; }

        [XmlAttribute("product")]
        public string Product { get; set; }

        /// <summary>
        /// The serializer writes decimals in culture-invariant form, so 12.5 is always written as
        /// 12.5 and never as 12,5.
        /// </summary>
        [XmlAttribute("quantity")]
        public decimal Quantity { get; set; }

        [XmlAttribute("comment")]
        public string Comment { get; set; }

        [XmlAttribute("erpOrderReference")]
        public string ErpOrderReference { get; set; }

        [XmlAttribute("erpOrderDetailReference")]
        public string ErpOrderDetailReference { get; set; }

    }
}
