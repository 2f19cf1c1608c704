using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Handles conversion of the XML to/from create parameter set task import/export format.
/// </summary>
[XmlRoot("createParameterSet", Namespace = TaskNamespaces.Tasks)]
public class CreateParameterSetTaskXml : ParameterSetTaskBaseXml
{
}
