using System;
using System.Xml.Serialization;



namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Handles conversion of the XML to/from parameter set collection import/export format.
/// </summary>
[Serializable]
public class ParameterSetCollectionXml
{
  [XmlAttribute("updateMethod")]
  public ObjectUpdateMethod UpdateMethod { get; set; } = ObjectUpdateMethod.Put;

  /// <summary>
  /// Defaults to empty, but an explicit null assignment is kept as null.
  /// </summary>
  [XmlElement("parameterSet", typeof(ParameterSetXml))]
  public ParameterSetXml[] InnerList { get; set; } = Array.Empty<ParameterSetXml>();
}
