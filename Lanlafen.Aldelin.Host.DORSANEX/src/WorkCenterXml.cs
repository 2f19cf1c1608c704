/*
 * A work center as two plain attributes: the equipment name and the control program name.
 */
using System.Xml.Serialization;
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [XmlType("workCenter")]
    public class WorkCenterXml
    {
        [XmlAttribute("equipmentName")]
        public string EquipmentName { get; set; }

        [XmlAttribute("controlProgramName")]
        public string ControlProgramName { get; set; }
    }
}
