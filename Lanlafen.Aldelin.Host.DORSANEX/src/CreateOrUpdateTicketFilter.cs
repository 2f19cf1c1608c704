/*
 * Holds two ticket-filter tasks. One creates or updates a filter by carrying the full filter
 * element, and the other removes a filter named only by its name attribute.
 */
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;
using Lanlafen.DORSANEX.Catalog;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	
	[XmlRoot("createOrUpdateTicketFilter", Namespace = Namespaces.TASK)]
	public class CreateOrUpdateTicketFilterTaskXml : XmlTaskBase
	{
		[XmlElement("filter")]
        public TicketFilterXml Filter { get; set; }
	}
	
	
	/// <summary>
	/// Removal carries only the name, so the name must match the filter that the create task
	/// registered.
	/// </summary>
	[XmlRoot("removeTicketFilter", Namespace = Namespaces.TASK)]
	public class RemoveTicketFilterTaskXml : XmlTaskBase
	{
		[XmlAttribute("name")]
		public string Name { get; set; }
	}
}
