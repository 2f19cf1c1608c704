/*
 * Describes one work-order task result for XML exchange. Most fields are attributes, but the
 * product and technology versions are child elements. The parent production order and any
 * dependent order are referenced only by string.
 */
using System.Xml.Serialization;

using DORSANEX.Core.ImportExport;


namespace Lanlafen.Aldelin.Host.DORSANEX.ImportExport
{
    [XmlType("taskResultWorkOrder")]
    public class XmlTaskResultWorkOrder : XmlTaskResultBase
	{
		[XmlAttribute("id")]
		public long Id { get; set; }

		[XmlAttribute("identifier")]
		public string ExternalIdentifier { get; set; }

		[XmlAttribute("name")]
		public string Name { get; set; }

		[XmlAttribute("productionOrder")]
		public string ProductionOrder { get; set; }

        [XmlAttribute("dependentOrder")]
        public string DependentOrder { get; set; }

        /// <summary>
        /// This and TechnologyVersion are elements, not attributes, so a reader must look for them
        /// as child nodes of taskResultWorkOrder.
        /// </summary>
        [XmlElement("productVersion")]
		public string ProductVersion { get; set; }

		[XmlElement("technologyVersion")]
		public string TechnologyVersion { get; set; }

		[XmlAttribute("quantity")]
		public decimal Quantity { get; set; }

		[XmlAttribute("comment")]
		public string Comment { get; set; }

    }
}
