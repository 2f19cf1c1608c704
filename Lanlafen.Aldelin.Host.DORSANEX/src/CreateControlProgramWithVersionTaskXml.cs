using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Handles conversion of the XML to/from control program task with version import/export format.
/// </summary>
[XmlRoot("createControlProgramWithVersion", Namespace = TaskNamespaces.Tasks)]
public class CreateControlProgramWithVersionTaskXml : ControlProgramWithVersionTaskBaseXml
{
}
