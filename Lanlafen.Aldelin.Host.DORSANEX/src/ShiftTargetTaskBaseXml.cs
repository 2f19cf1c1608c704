/*
 * Shared base for shift target tasks that carry a full shiftTarget element, such as the update
 * task.
 */
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public abstract class ShiftTargetTaskBaseXml : XmlTaskBase
    {
        [XmlElement("shiftTarget")]
        public ShiftTargetXml ShiftTarget { get; set; }
    }
}
