/*
 * Defines the createTicketSource task, which carries one source element of the TicketSourceXml
 * shape.
 */
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;
using Lanlafen.DORSANEX.Catalog;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    
    
    [XmlRoot("createTicketSource", Namespace = Namespaces.TASK)]
    public class CreateTicketSourceTaskXml : XmlTaskBase
    {
        [XmlElement("source")]
        public TicketSourceXml Source { get; set; }
    }
}
