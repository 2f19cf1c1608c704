using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Handles conversion of the XML to/from linked subprogram import/export format.
/// </summary>
[Serializable]
public class LinkedSubprogramCollectionXml
{
  private LinkedSubprogramXml[] innerList;

  [XmlElement("subprogram", typeof(LinkedSubprogramXml))]
  public LinkedSubprogramXml[] InnerList
  {
    get {
      // Never returns null; an absent list reads as empty.
      return innerList ??= Array.Empty<LinkedSubprogramXml>();
    }
    set => innerList = value;
  }
  
  /// <summary>
  /// Gets or sets the import mode. 
  /// </summary>
  [XmlAttribute("updateMethod")]
  public ObjectUpdateMethod UpdateMethod { get; set; } = ObjectUpdateMethod.Put;

  /// <summary>
  /// Initializes a new instance of the <see cref="LinkedSubprogramCollectionXml"/> class.
  /// </summary>
  public LinkedSubprogramCollectionXml(IEnumerable<LinkedSubprogramXml> indicators)
  {
    // Takes a snapshot of the source sequence; throws on null.
    innerList = indicators.ToArray();
  }

  /// <summary>
  /// Initializes a new instance of the <see cref="LinkedSubprogramCollectionXml"/> class.
  /// </summary>
  public LinkedSubprogramCollectionXml()
    : this(Array.Empty<LinkedSubprogramXml>())
  {
  }
}
