/*
 * Same shape as the create-or-update variant, a productCode attribute and a version element, but
 * bound to the createProductVersion root name.
 */
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [XmlRoot("createProductVersion", Namespace = XmlNamespaces.Task)]
    public class CreateProductVersionTaskXml : XmlTaskBase
    {
        [XmlAttribute("productCode")]
        public string ProductCode { get; set; }

        [XmlElement("version")]
        public ProductVersionXml Version { get; set; }
    }
}
