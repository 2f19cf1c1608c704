/*
 * Defines the createSuspendReason task and the suspendReason catalog element it carries. That
 * element identifies a reason by code and name and gives it a color string, along with inherited
 * extra fields.
 */
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;
using Lanlafen.DORSANEX.Catalog;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [XmlRoot("createSuspendReason", Namespace = Namespaces.TASK)]
    public class CreateSuspendReasonTaskXml: XmlTaskBase
    {
        [XmlElement("reason")]
        public SuspendReasonXml Reason {get; set; }
    }

    [XmlType("suspendReason", Namespace = Lanlafen.DORSANEX.Catalog.Namespaces.CATALOG)]
    public class SuspendReasonXml: ExtraFieldContainerXml
    {
        [XmlAttribute("code")]
        public string Code { get; set; }

        [XmlAttribute("name")]
        public string Name { get; set; }

        /// <summary>
        /// Color is kept as plain text, and this class does not parse or check its format.
        /// </summary>
        [XmlAttribute("color")]
        public string Color { get; set; }
    }
}
