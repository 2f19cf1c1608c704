/*
 * Task read from a createProductAndVersionStatus root: a product element together with a status
 * attribute parsed as the Status enum.
 */
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [XmlRoot("createProductAndVersionStatus", Namespace = XmlNamespaces.Task)]
    public class CreateProductAndVersionStatus : XmlTaskBase
    {
        [XmlElement("product")]
        public ProductXml Product { get; set; }
        [XmlAttribute("status")]
        public Status Status { get; set; }
    }
}
