/*
 * Defines the createOrUpdateShift task, which carries one shift element of type ShiftXml in the
 * task namespace.
 */
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;
using Lanlafen.DORSANEX.Catalog;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [XmlRoot("createOrUpdateShift", Namespace = Namespaces.TASK)]
    public class CreateOrUpdateShiftTaskXml: XmlTaskBase
    {
        [XmlElement("shift")]
        public ShiftXml Shift {get; set; }
    }
}
