using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Handles conversion of the XML to/from update or create control program with version task import/export format.
/// </summary>
[XmlRoot("createOrUpdateControlProgramWithVersion", Namespace = TaskNamespaces.Tasks)]
public class CreateOrUpdateControlProgramWithVersionTaskXml : ControlProgramWithVersionTaskBaseXml
{
}
