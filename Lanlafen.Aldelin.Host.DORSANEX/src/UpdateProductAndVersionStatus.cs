/*
 * Task read from an updateProductAndVersionStatus root. The oldCode attribute is separate from
 * Product.Code, so the two can differ, and a status attribute is read as the Status enum.
 */
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [XmlRoot("updateProductAndVersionStatus", Namespace = XmlNamespaces.Task)]
    public class UpdateProductAndVersionStatus : XmlTaskBase
    {
        [XmlAttribute("oldCode")]
        public string OldCode { get; set; }
        [XmlElement("product")]
        public ProductXml Product { get; set; }
        [XmlAttribute("status")]
        public Status Status { get; set; }
    }
}
