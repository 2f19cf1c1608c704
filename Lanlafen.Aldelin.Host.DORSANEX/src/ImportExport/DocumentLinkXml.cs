/*
 * One document link for XML import and export: its type and link target, both written as
 * attributes of the element.
 */
using System.Xml.Serialization;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX.ImportExport
{
    [XmlType("documentLink", Namespace = "http://x-tensive.com/dorsanex/common")]
    public class DocumentLinkXml
    {
        [XmlAttribute("type")]
        public DocumentLinkType Type { get; set; }

        [XmlAttribute("link")]
        public string Link { get; set; }
    }
}
