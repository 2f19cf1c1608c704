/*
 * Models the input fields of data-input operations: a plain named field, an editable subtype
 * linked to equipment indicators, and the equipment and indicator id pair.
 */
using System.Xml.Serialization;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// XmlInclude lets the serializer accept the subtype wherever this base type is declared.
  /// </summary>
  [XmlType("inputField")]
  [XmlInclude(typeof(XmlInputFieldFromIndicator))]
  public class XmlInputField
  {
    [XmlAttribute("name")]
    public string Name
    {
      get;
      set;
    }
  }

  [XmlType("inputFieldFromIndicator")]
  public class XmlInputFieldFromIndicator : XmlInputField
  {
    [XmlAttribute("editable")]
    public bool Editable
    {
      get;
      set;
    }

    /// <summary>
    /// Has no initializer, so this array stays null when the element is absent.
    /// </summary>
    [XmlArray("equipmentIndicators")]
    [XmlArrayItem("equipmentIndicator")]
    public XmlInputFieldEquipmentIndicator[] EquipmentIndicators
    {
      get;
      set;
    }
  }

  /// <summary>
  /// Pairs an equipment id with an indicator id, both read as 64-bit attributes.
  /// </summary>
  [XmlType("equipmentIndicator")]
  public class XmlInputFieldEquipmentIndicator
  {
    [XmlAttribute("equipmentId")]
    public long EquipmentId
    {
      get;
      set;
    }

    [XmlAttribute("indicatorId")]
    public long IndicatorId
    {
      get;
      set;
    }
  }
}
