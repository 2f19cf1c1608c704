/*
 * Defines the createWorkCenterGroup task and its workCenterGroup catalog element. A group is a
 * name plus a list of equipment written under an equipments wrapper.
 */
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;
using Lanlafen.DORSANEX.Catalog;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[XmlRoot("createWorkCenterGroup", Namespace = Namespaces.TASK)]
public class CreateWorkCenterGroupTaskXml : XmlTaskBase
{
    [XmlElement("group")] public WorkCenterGroupXml Group { get; set; }
}

[XmlType("workCenterGroup", Namespace = Lanlafen.DORSANEX.Catalog.Namespaces.CATALOG)]
public class WorkCenterGroupXml : ExtraFieldContainerXml
{
    [XmlAttribute("name")] public string Name { get; set; }
    /// <summary>
    /// Equipments has no initializer, so it stays null when the equipments element is absent.
    /// </summary>
    [XmlArray("equipments"), XmlArrayItem("equipment")] public EquipmentXml[] Equipments { get; set; }
}
