/*
 * Defines the createShift task, which carries one ShiftXml shift element under the task namespace.
 */
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;
using Lanlafen.DORSANEX.Catalog;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [XmlRoot("createShift", Namespace = Namespaces.TASK)]
    public class CreateShiftTaskXml: XmlTaskBase
    {
        [XmlElement("shift")]
        public ShiftXml Shift {get; set; }
    }
}
