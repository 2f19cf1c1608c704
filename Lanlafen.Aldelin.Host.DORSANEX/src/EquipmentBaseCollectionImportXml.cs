using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Handles conversion of the XML to/from work centers import/export format.
/// </summary>
[Serializable]
public class EquipmentBaseCollectionImportXml
{
  private EquipmentBaseImportXml[] innerList;


  /// <summary>
  /// Each child element picks the concrete type by its name, so equipment and groups can be mixed
  /// in one list in document order.
  /// </summary>
  [XmlElement("equipment", typeof(EquipmentImportXml))]
  [XmlElement("equipmentGroup", typeof(EquipmentGroupImportXml))]
  public EquipmentBaseImportXml[] InnerList
  {
    get {
      // Never returns null, even if the serializer or a caller assigned null; an absent list reads
      // as empty.
      return innerList ??= Array.Empty<EquipmentBaseImportXml>();
    }
    set => innerList = value;
  }

  /// <summary>
  /// Gets or sets the import mode. 
  /// </summary>
  [XmlAttribute("updateMethod")]
  public ObjectUpdateMethod UpdateMethod { get; set; } = ObjectUpdateMethod.Put;

  /// <summary>
  /// Initializes a new instance of the <see cref="EquipmentBaseCollectionImportXml"/> class.
  /// </summary>
  public EquipmentBaseCollectionImportXml(IEnumerable<EquipmentBaseImportXml> equipments)
  {
    // Takes a snapshot; later changes to the source sequence are not seen. Throws on a null
    // sequence.
    innerList = equipments.ToArray();
  }

  /// <summary>
  /// Initializes a new instance of the <see cref="EquipmentBaseCollectionImportXml"/> class.
  /// </summary>
  public EquipmentBaseCollectionImportXml()
    : this(Array.Empty<EquipmentBaseImportXml>())
  {
  }
}
