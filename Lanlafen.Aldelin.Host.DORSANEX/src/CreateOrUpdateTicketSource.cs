/*
 * Holds the ticket-source tasks. Create-or-update embeds a full TicketSourceXml source element,
 * while removal sends nothing but the source's name attribute.
 */
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;
using Lanlafen.DORSANEX.Catalog;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    
    [XmlRoot("createOrUpdateTicketSource", Namespace = Namespaces.TASK)]
    public class CreateOrUpdateTicketSourceTaskXml : XmlTaskBase
    {
		[XmlElement("source")]
        public TicketSourceXml Source { get; set; }
    }
    
    
	/// <summary>
	/// The name attribute is the only key used to pick the source to remove.
	/// </summary>
	[XmlRoot("removeTicketSource", Namespace = Namespaces.TASK)]
    public class RemoveTicketSourceTaskXml : XmlTaskBase
    {
        [XmlAttribute("name")]
        public string Name { get; set; }
    }
}
