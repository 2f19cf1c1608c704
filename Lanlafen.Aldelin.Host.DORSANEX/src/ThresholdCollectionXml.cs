using System;
using System.Xml.Serialization;



namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Handles conversion of the XML to/from threshold collection import/export format.
/// </summary>
[Serializable]
public class ThresholdCollectionXml
{
  [XmlAttribute("updateMethod")]
  public ObjectUpdateMethod UpdateMethod { get; set; } = ObjectUpdateMethod.Put;

  /// <summary>
  /// Defaults to empty, but an explicit null assignment is kept as null.
  /// </summary>
  [XmlElement("threshold", typeof(ThresholdXml))]
  public ThresholdXml[] InnerList { get; set; } = Array.Empty<ThresholdXml>();
}
