using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;
using Lanlafen.DORSANEX.Catalog;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Shift name carried by the shift tasks; a shift is looked up by its name.
    /// </summary>
    [XmlType("shift", Namespace = Namespaces.CATALOG)]
    public class ShiftXml : ExtraFieldContainerXml
    {
        [XmlAttribute("name")]
        public string Name { get; set; }

        [XmlAttribute("color")]
        public string Color { get; set; }
    }
}
