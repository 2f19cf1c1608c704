/*
 * One product version: a Status, an integer number and a description as attributes, plus whatever
 * ExtraFieldContainerXml contributes.
 */
using DORSANEX.Core.ImportExport;
using System.Xml.Serialization;
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [XmlType("version")]
    public sealed class ProductVersionXml : ExtraFieldContainerXml
    {
        [XmlAttribute("status")]
        public Status Status { get; set; }

        [XmlAttribute("number")]
        public int Number { get; set; }

        [XmlAttribute("description")]
        public string Description { get; set; }
    }
}
