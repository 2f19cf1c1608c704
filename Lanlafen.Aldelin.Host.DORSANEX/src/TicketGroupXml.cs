using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;
using Lanlafen.DORSANEX.Catalog;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Ticket group carried by the ticket group tasks; a group is looked up by its name.
    /// </summary>
    [XmlType("ticketGroup", Namespace = Namespaces.CATALOG)]
    public class TicketGroupXml : ExtraFieldContainerXml
    {
        [XmlAttribute("name")]
        public string Name { get; set; }

        [XmlAttribute("icon")]
        public string Icon { get; set; }

        [XmlAttribute("index")]
        public int Index { get; set; }
    }
}
