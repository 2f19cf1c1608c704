/*
 * One product: code, name, category, comment and measure unit as attributes, type and department
 * as child elements, plus whatever ExtraFieldContainerXml adds.
 */
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [XmlType("product")]
    public sealed class ProductXml : ExtraFieldContainerXml
    {
        [XmlAttribute("code")]
        public string Code { get; set; }

        [XmlAttribute("name")]
        public string Name { get; set; }

        [XmlAttribute("category")]
        public string Category { get; set; }

        /// <summary>
        /// Type and Department are elements rather than attributes because they are complex
        /// objects, and XML attributes can hold only simple values.
        /// </summary>
        [XmlElement("type")]
        public ProductTypeXml Type { get; set; }

        /// <summary>
        /// Element type is XmlDORSANEXDepartment.
        /// </summary>
        [XmlElement("department")]
        public XmlDORSANEXDepartment Department { get; set; }

        [XmlAttribute("comment")]
        public string Comment { get; set; }

        [XmlAttribute("measureUnit")]
        public string MeasureUnit { get; set; }
    }
}
