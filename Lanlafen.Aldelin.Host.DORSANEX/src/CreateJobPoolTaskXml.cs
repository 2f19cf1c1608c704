using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Handles conversion of the XML to/from create job pool task import/export format.
/// </summary>
[XmlRoot("createJobPool", Namespace = TaskNamespaces.Tasks)]
public class CreateJobPoolTaskXml : JobPoolTaskBaseXml
{
}
