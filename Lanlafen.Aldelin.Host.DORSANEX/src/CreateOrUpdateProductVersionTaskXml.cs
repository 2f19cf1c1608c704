/*
 * Task read from a createOrUpdateProductVersion root: a productCode attribute names the product,
 * and one version element is read as ProductVersionXml.
 */
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [XmlRoot("createOrUpdateProductVersion", Namespace = XmlNamespaces.Task)]
    public class CreateOrUpdateProductVersionTaskXml : XmlTaskBase
    {
        [XmlAttribute("productCode")]
        public string ProductCode { get; set; }

        [XmlElement("version")]
        public ProductVersionXml Version { get; set; }
    }
}
