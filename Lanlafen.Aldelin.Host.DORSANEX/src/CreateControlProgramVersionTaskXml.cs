using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Handles conversion of the XML to/from create control program task import/export format.
/// </summary>

[XmlRoot("createControlProgramVersion", Namespace = TaskNamespaces.Tasks)]
public class CreateControlProgramVersionTaskXml : ControlProgramVersionTaskBaseXml
{

}
