using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Handles conversion of the XML to/from update or create control program version task import/export format.
/// </summary>
[XmlRoot("createOrUpdateControlProgramVersion", Namespace = TaskNamespaces.Tasks)]
public class CreateOrUpdateControlProgramVersionTaskXml : ControlProgramVersionTaskBaseXml
{
}
