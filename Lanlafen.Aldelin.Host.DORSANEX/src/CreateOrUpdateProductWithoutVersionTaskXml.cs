/*
 * Task read from a createOrUpdateProductWithoutVersion root, carrying only a product element and
 * no version.
 */
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [XmlRoot("createOrUpdateProductWithoutVersion", Namespace = XmlNamespaces.Task)]
    public class CreateOrUpdateProductWithoutVersionTaskXml : XmlTaskBase
    {
        [XmlElement("product")]
        public ProductXml Product { get; set; }
    }
}
