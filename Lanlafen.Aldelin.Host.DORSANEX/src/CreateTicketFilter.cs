/*
 * Defines the ticket filter element and the createTicketFilter task that carries it. A filter is
 * named and lists the equipment, ticket groups, ticket types and ticket sources it covers. Each
 * list is serialized as a wrapper element holding repeated item elements.
 */
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;
using Lanlafen.DORSANEX.Catalog;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [XmlType("ticketFilter", Namespace = Lanlafen.DORSANEX.Catalog.Namespaces.CATALOG)]
    public class TicketFilterXml: ExtraFieldContainerXml
    {
        [XmlAttribute("name")]
        public string Name { get; set; }
        
        /// <summary>
        /// Each list property has no initializer, so a filter deserialized without that wrapper
        /// element keeps null there, not an empty array.
        /// </summary>
        [XmlArray("equipments"), XmlArrayItem("equipment")]
        public EquipmentXml[] Equipments { get; set; }

        [XmlArray("groups"), XmlArrayItem("group")]
        public TicketGroupItemXml[] Groups { get; set; }
        
        [XmlArray("types"), XmlArrayItem("type")]
        public TicketTypeItemXml[] TicketTypes { get; set; }
        
        [XmlArray("sources"), XmlArrayItem("source")]
        public TicketSourceItemXml[] TicketSources { get; set; }
    }

    /// <summary>
    /// The group, source and type item classes share the same single name attribute. They are
    /// separate types so that each list stays typed, and their element names come from the
    /// XmlArrayItem on the filter.
    /// </summary>
    public class TicketGroupItemXml
    {
        [XmlAttribute("name")]
        public string Name { get; set; }
    }
    
    public class TicketSourceItemXml
    {
        [XmlAttribute("name")]
        public string Name { get; set; }
    }
    
    public class TicketTypeItemXml
    {
        [XmlAttribute("name")]
        public string Name { get; set; }
    }

    [XmlRoot("createTicketFilter", Namespace = Namespaces.TASK)]
    public class CreateTicketFilterTaskXml : XmlTaskBase
    {
        [XmlElement("filter")]
        public TicketFilterXml Filter { get; set; }
    }
}
