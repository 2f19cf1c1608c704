using System;
using System.Xml.Serialization;



namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Handles conversion of the XML to/from parameter collection import/export format.
/// </summary>
[Serializable]
public class ParameterCollectionXml
{
  [XmlAttribute("updateMethod")]
  public ObjectUpdateMethod UpdateMethod { get; set; } = ObjectUpdateMethod.Put;

  /// <summary>
  /// Defaults to empty, but an explicit null assignment is kept as null, unlike the lazily
  /// defaulted collections.
  /// </summary>
  [XmlElement("parameter", typeof(ParameterXml))]
  public ParameterXml[] InnerList { get; set; } = Array.Empty<ParameterXml>();
}
