/*
 * Task naming one shift target to remove. The XML attribute is shiftTargetIdentifier, while the
 * property is ExternalIdentifier.
 */
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [XmlRoot("removeShiftTarget", Namespace = XmlNamespaces.Task)]
    public class RemoveShiftTargetTaskXml : XmlTaskBase
    {
        [XmlAttribute("shiftTargetIdentifier")]
        public string ExternalIdentifier { get; set; }
    }
}
