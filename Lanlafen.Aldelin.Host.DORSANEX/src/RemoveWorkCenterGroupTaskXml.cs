/*
 * Defines the removeWorkCenterGroup task, which identifies the group to delete by name.
 */
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;
using Lanlafen.DORSANEX.Catalog;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[XmlRoot("removeWorkCenterGroup", Namespace = Namespaces.TASK)]
public class RemoveWorkCenterGroupTaskXml : XmlTaskBase
{
    [XmlAttribute("name")]
    public string Name { get; set; }

}
