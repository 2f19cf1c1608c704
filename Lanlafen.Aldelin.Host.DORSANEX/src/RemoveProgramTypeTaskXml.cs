/*
 * Defines the removeProgramType task, which selects the program type to remove by its name
 * attribute.
 */
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;
using Lanlafen.DORSANEX.Catalog;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [XmlRoot("removeProgramType", Namespace = Namespaces.TASK)]
    public class RemoveProgramTypeTaskXml: XmlTaskBase
    {
        [XmlAttribute("name")]
        public string Name {get; set; }
    }
}
