using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Handles conversion of the XML to/from update or create job pool task import/export format.
/// </summary>
[XmlRoot("createOrUpdateJobPool", Namespace = TaskNamespaces.Tasks)]
public class CreateOrUpdateJobPoolTaskXml : JobPoolTaskBaseXml
{
}
