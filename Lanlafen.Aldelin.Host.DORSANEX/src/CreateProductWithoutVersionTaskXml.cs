/*
 * Task read from a createProductWithoutVersion root; it carries a single product element and
 * nothing else.
 */
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [XmlRoot("createProductWithoutVersion", Namespace = XmlNamespaces.Task)]
    public class CreateProductWithoutVersionTaskXml : XmlTaskBase
    {
        [XmlElement("product")]
        public ProductXml Product { get; set; }
    }
}
