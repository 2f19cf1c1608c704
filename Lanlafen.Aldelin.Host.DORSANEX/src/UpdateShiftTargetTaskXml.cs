/*
 * Binds the updateShiftTarget root name to the shiftTarget element defined in
 * ShiftTargetTaskBaseXml.
 */
using System.Threading.Tasks;
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [XmlRoot("updateShiftTarget", Namespace = XmlNamespaces.Task)]
    public class UpdateShiftTargetTaskXml : ShiftTargetTaskBaseXml
    {
    }
}
