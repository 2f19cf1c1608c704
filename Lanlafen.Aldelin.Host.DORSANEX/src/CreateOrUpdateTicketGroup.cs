/*
 * Holds the ticket-group tasks. Create-or-update carries a full TicketGroupXml group element,
 * while removal identifies the group only through its name attribute.
 */
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;
using Lanlafen.DORSANEX.Catalog;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    
    [XmlRoot("createOrUpdateTicketGroup", Namespace = Namespaces.TASK)]
    public class CreateOrUpdateTicketGroupTaskXml : XmlTaskBase
    {
        [XmlElement("group")]
        public TicketGroupXml Group { get; set; }
    }
    
    
    /// <summary>
    /// No other group data is sent for removal, so the name alone selects the target.
    /// </summary>
    [XmlRoot("removeTicketGroup", Namespace = Namespaces.TASK)]
    public class RemoveTicketGroupTaskXml : XmlTaskBase
    {
        [XmlAttribute("name")]
        public string Name { get; set; }
    }
}
