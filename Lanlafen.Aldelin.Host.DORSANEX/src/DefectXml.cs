/*
 * Maps one defect entry, with identifier, quantity and comment as attributes, a product reference,
 * and a date kept as raw text.
 */
using System;
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;
using Lanlafen.Aldelin.Host.DORSANEX.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[XmlType("defect")]
public class DefectXml
{
  [XmlIgnore]
  public DateTimeOffset? TimeStamp
  {
    // A missing or empty date element yields null, and no parse is attempted.
    get => string.IsNullOrEmpty(TimeStampStr)
      ? (DateTimeOffset?) null
      : XmlDateTimeOffsetHelper.Deserialize(TimeStampStr);

    set => TimeStampStr = XmlDateTimeOffsetHelper.Serialize(value);
  }

  /// <summary>
  /// TimeStampStr is the form the serializer reads and writes, and TimeStamp converts to and from
  /// it.
  /// </summary>
  [XmlElement("date")]
  public string TimeStampStr { get; set; }


  [XmlElement("product")]
  public ProductVersionIdentXml ProductVersion { get; set; }

  [XmlAttribute("identifier")]
  public string ExternalIdentifier { get; set; }

  [XmlAttribute("quantity")]
  public decimal Quantity { get; set; }

  [XmlAttribute("comment")]
  public string Comment { get; set; }
}
