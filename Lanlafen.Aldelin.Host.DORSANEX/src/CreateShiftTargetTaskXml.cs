/*
 * Binds root element createShiftTarget to the members inherited from ShiftTargetTaskBaseXml.
 */
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[XmlRoot("createShiftTarget", Namespace = TaskNamespaces.Tasks)]
public class CreateShiftTargetTaskXml : ShiftTargetTaskBaseXml
{
}
