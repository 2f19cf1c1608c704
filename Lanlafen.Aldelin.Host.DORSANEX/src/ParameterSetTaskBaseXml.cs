using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Handles conversion of the XML to/from parameter set task import/export format.
/// </summary>
public abstract class ParameterSetTaskBaseXml : XmlTaskBase
{
  /// <summary>
  /// Must be set in object initializers, but the XML serializer does not enforce its presence.
  /// </summary>
  [XmlElement("parameterSet")]
  public required ParameterSetXml ParameterSet { get; set; }
}
