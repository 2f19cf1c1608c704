/*
 * Task read from a removeProduct root; it names the product only by its code attribute.
 */
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [XmlRoot("removeProduct", Namespace = XmlNamespaces.Task)]
    public class RemoveProductTaskXml : XmlTaskBase
    {
        [XmlAttribute("code")]
        public string Code { get; set; }
    }
}
