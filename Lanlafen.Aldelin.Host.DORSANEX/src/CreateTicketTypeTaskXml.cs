/*
 * Defines the createTicketType task, which embeds one TicketTypeXml type element.
 */
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;
using Lanlafen.DORSANEX.Catalog;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [XmlRoot("createTicketType", Namespace = Namespaces.TASK)]
    public class CreateTicketTypeTaskXml: XmlTaskBase
    {
        [XmlElement("type")]
        public TicketTypeXml Type { get; set; }

    }
}
