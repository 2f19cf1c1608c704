/*
 * Task read from a createProductWithVersion root, pairing a product element with one version
 * element; only the root name sets it apart from the create-or-update form.
 */
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [XmlRoot("createProductWithVersion", Namespace = XmlNamespaces.Task)]
    public class CreateProductWithVersionTaskXml : XmlTaskBase
    {
        [XmlElement("product")]
        public ProductXml Product { get; set; }

        [XmlElement("version")]
        public ProductVersionXml Version { get; set; }
    }
}
