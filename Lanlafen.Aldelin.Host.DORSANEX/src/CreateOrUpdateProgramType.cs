/*
 * Defines the task that creates a program type and the catalog-namespace programType element it
 * carries. That element holds a name attribute plus whatever ExtraFieldContainerXml contributes.
 */
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;
using Lanlafen.DORSANEX.Catalog;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [XmlRoot("createProgramType", Namespace = Namespaces.TASK)]
    public class CreateProgramTypeTaskXml: XmlTaskBase
    {
        [XmlElement("programType")]
        public ProgramTypeXml ProgramType {get; set; }
    }

    [XmlType("programType", Namespace = Lanlafen.DORSANEX.Catalog.Namespaces.CATALOG)]
    public class ProgramTypeXml: ExtraFieldContainerXml
    {
        [XmlAttribute("name")]
        public string Name { get; set; }
    }
}
