/*
 * Defines the removeShift task, which names the shift to remove through one attribute.
 */
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;
using Lanlafen.DORSANEX.Catalog;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [XmlRoot("removeShift", Namespace = Namespaces.TASK)]
    public class RemoveShiftTaskXml: XmlTaskBase
    {
        [XmlAttribute("name")]
        public string Name {get; set; }
    }
}
