/*
 * Defines the createOrUpdateWorkCenterGroup task, which wraps one group element of the
 * WorkCenterGroupXml shape.
 */
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;
using Lanlafen.DORSANEX.Catalog;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [XmlRoot("createOrUpdateWorkCenterGroup", Namespace = Namespaces.TASK)]
    public class CreateOrUpdateWorkCenterGroupTaskXml : XmlTaskBase
    {
        [XmlElement("group")] public WorkCenterGroupXml Group { get; set; }
    }
}
