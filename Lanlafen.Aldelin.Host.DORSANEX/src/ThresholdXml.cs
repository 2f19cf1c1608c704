using System;
using System.Xml.Serialization;



namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Handles conversion of the XML export format to/from threshold import/export format.
/// </summary>
[XmlType("threshold")]
public class ThresholdXml
{

  /// <summary>
  /// Gets or sets the name.
  /// </summary>
  [XmlAttribute("name")]
  public required string Name { get; set; }

  /// <summary>
  /// Ignored by the serializer; the XML carries only the raw string in ValueStr.
  /// </summary>
  [XmlIgnore]
  public decimal? Value
  {
    // Yields null when the attribute is absent or not a number, so a missing or malformed value
    // reads as "no threshold" rather than failing deserialization; parsing uses the current
    // culture.
    get => decimal.TryParse(ValueStr, out var per) ? per : null;
    // A null value writes a null string, which drops the attribute on serialization so the getter
    // reads it back as null.
    set => ValueStr = Convert.ToString(value);
  }

  /// <summary>
  /// Gets or sets the value.
  /// </summary>
  [XmlAttribute("value")]
  public string ValueStr { get; set; }
}
