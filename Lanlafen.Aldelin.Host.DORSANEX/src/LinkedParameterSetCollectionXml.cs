using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Handles conversion of the XML to/from linked parameter set collection import/export format.
/// </summary>
[Serializable]
public class LinkedParameterSetCollectionXml
{
  private LinkedParameterSetXml[] innerList;

  [XmlElement("parameterSet", typeof(LinkedParameterSetXml))]
  public LinkedParameterSetXml[] InnerList
  {
    get {
      // Never returns null; an absent list reads as empty.
      return innerList ??= Array.Empty<LinkedParameterSetXml>();
    }
    set => innerList = value;
  }

  /// <summary>
  /// Gets or sets the import mode. 
  /// </summary>
  [XmlAttribute("updateMethod")]
  public ObjectUpdateMethod UpdateMethod { get; set; } = ObjectUpdateMethod.Put;
  
  /// <summary>
  /// Initializes a new instance of the <see cref="LinkedParameterSetCollectionXml"/> class.
  /// </summary>
  public LinkedParameterSetCollectionXml(IEnumerable<LinkedParameterSetXml> indicators)
  {
    // Takes a snapshot of the source sequence; throws on null.
    innerList = indicators.ToArray();
  }

  /// <summary>
  /// Initializes a new instance of the <see cref="LinkedParameterSetCollectionXml"/> class.
  /// </summary>
  public LinkedParameterSetCollectionXml()
    : this(Array.Empty<LinkedParameterSetXml>())
  {
  }
}
