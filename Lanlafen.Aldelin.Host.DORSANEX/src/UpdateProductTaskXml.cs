/*
 * Update task whose oldCode attribute is kept apart from the product element's own code, so the
 * two values can differ.
 */
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [XmlRoot("updateProduct", Namespace = XmlNamespaces.Task)]

    public class UpdateProductTaskXml : XmlTaskBase
    {
        [XmlAttribute("oldCode")]
        public string OldCode { get; set; }

        [XmlElement("product")]
        public ProductXml Product { get; set; }
    }
}
