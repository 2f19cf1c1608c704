using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Handles conversion of the XML to/from create or update parameter set task import/export format.
/// </summary>
[XmlRoot("createOrUpdateParameterSet", Namespace = TaskNamespaces.Tasks)]
public class CreateOrUpdateParameterSetTaskXml : ParameterSetTaskBaseXml
{
}
