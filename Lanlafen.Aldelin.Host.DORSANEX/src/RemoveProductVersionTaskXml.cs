/*
 * Task naming one product version by product code and integer version number; a missing
 * versionNumber attribute leaves the default 0.
 */
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [XmlRoot("removeProductVersion", Namespace = XmlNamespaces.Task)]
    public class RemoveProductVersionTaskXml : XmlTaskBase
    {
        [XmlAttribute("productCode")]
        public string ProductCode { get; set; }

        [XmlAttribute("versionNumber")]
        public int VersionNumber { get; set; }
    }
}
