/*
 * Defines the removeSuspendReason task, which sends the reason's name attribute as its only key.
 */
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;
using Lanlafen.DORSANEX.Catalog;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [XmlRoot("removeSuspendReason", Namespace = Namespaces.TASK)]
    public class RemoveSuspendReasonTaskXml: XmlTaskBase
    {
        [XmlAttribute("name")]
        public string Name {get; set; }
    }
}
