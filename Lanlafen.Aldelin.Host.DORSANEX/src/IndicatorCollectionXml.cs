using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Handles conversion of the XML to/from indicator collection import/export format.
/// </summary>
[Serializable]
public class IndicatorCollectionXml
{
  private IndicatorXml[] innerList;


  [XmlElement("indicator", typeof(IndicatorXml))]
  public IndicatorXml[] InnerList
  {
    get {
      // Never returns null; an absent list reads as empty.
      return innerList ??= Array.Empty<IndicatorXml>();
    }
    set => innerList = value;
  }
  
  /// <summary>
  /// Gets or sets the import mode. 
  /// </summary>
  [XmlAttribute("updateMethod")]
  public ObjectUpdateMethod UpdateMethod { get; set; } = ObjectUpdateMethod.Put;

  /// <summary>
  /// Initializes a new instance of the <see cref="IndicatorCollectionXml"/> class.
  /// </summary>
  public IndicatorCollectionXml(IEnumerable<IndicatorXml> indicators)
  {
    // Takes a snapshot of the source sequence; throws on null.
    innerList = indicators.ToArray();
  }

  /// <summary>
  /// Initializes a new instance of the <see cref="IndicatorCollectionXml"/> class.
  /// </summary>
  public IndicatorCollectionXml()
    : this(Array.Empty<IndicatorXml>())
  {
  }
}
