/*
 * Update task for one product version. The productCode and oldVersionNumber attributes identify
 * it, and the version element carries its own Number, which may differ.
 */
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [XmlRoot("updateProductVersion", Namespace = XmlNamespaces.Task)]
    public class UpdateProductVersionTaskXml : XmlTaskBase
    {
        [XmlAttribute("productCode")]
        public string ProductCode { get; set; }

        [XmlAttribute("oldVersionNumber")]
        public int OldVersionNumber { get; set; }

        [XmlElement("version")]
        public ProductVersionXml Version { get; set; }
    }
}
