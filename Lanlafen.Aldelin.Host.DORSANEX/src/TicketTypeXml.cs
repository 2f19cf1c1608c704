using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;
using Lanlafen.DORSANEX.Catalog;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Ticket type carried by the ticket type tasks; Source names the ticket source it belongs to.
    /// </summary>
    [XmlType("ticketType", Namespace = Namespaces.CATALOG)]
    public class TicketTypeXml : ExtraFieldContainerXml
    {
        [XmlAttribute("name")]
        public string Name { get; set; }

        [XmlAttribute("index")]
        public int Index { get; set; }

        [XmlAttribute("source")]
        public string Source { get; set; }
    }
}
