/*
 * Defines the createTicketGroup task, which embeds one TicketGroupXml group element.
 */
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;
using Lanlafen.DORSANEX.Catalog;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    
    [XmlRoot("createTicketGroup", Namespace = Namespaces.TASK)]
    public class CreateTicketGroupTaskXml : XmlTaskBase
    {
        [XmlElement("group")]
        public TicketGroupXml Group { get; set; }

    }
}
