using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;
using Lanlafen.DORSANEX.Catalog;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Ticket source carried by the ticket source tasks; Group names the ticket group it belongs to.
    /// </summary>
    [XmlType("ticketSource", Namespace = Namespaces.CATALOG)]
    public class TicketSourceXml : ExtraFieldContainerXml
    {
        [XmlAttribute("name")]
        public string Name { get; set; }

        [XmlAttribute("group")]
        public string Group { get; set; }
    }
}
