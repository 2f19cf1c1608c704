/*
 * Holds the ticket-type tasks. Create-or-update embeds a TicketTypeXml type element, while removal
 * names the type through a single name attribute.
 */
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;
using Lanlafen.DORSANEX.Catalog;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [XmlRoot("createOrUpdateTicketType", Namespace = Namespaces.TASK)]
    public class CreateOrUpdateTicketTypeTaskXml: XmlTaskBase
    {
        [XmlElement("type")]
        public TicketTypeXml Type { get; set; }
    }
    
    
    /// <summary>
    /// Removal depends only on the type name.
    /// </summary>
    [XmlRoot("removeTicketType", Namespace = Namespaces.TASK)]
    public class RemoveTicketTypeTaskXml: XmlTaskBase
    {
        [XmlAttribute("name")]
        public string Name { get; set; }
    }
}
