using System;
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[XmlType("defectList")]
public class DefectListXml
{
  [XmlAttribute("identifier")]
  public string ExternalIdentifier { get; set; }

  [XmlAttribute("name")]
  public string Name { get; set; }

  /// <summary>
  /// Gets or sets the startDate of the defect list.
  /// </summary>
  [XmlIgnore]
  public DateTimeOffset StartDate
  {
    // Parses on every read, so a missing or malformed startDate element surfaces here, not during
    // deserialization.
    get => XmlDateTimeOffsetHelper.Deserialize(StartDateStr);
    set => StartDateStr = XmlDateTimeOffsetHelper.Serialize(value);
  }

  [XmlElement("startDate")]
  public string StartDateStr { get; set; }

  /// <summary>
  /// Gets or sets the enddate of the defect list.
  /// </summary>
  [XmlIgnore]
  public DateTimeOffset EndDate
  {
    // Parses on every read, so a missing or malformed endDate element surfaces here, not during
    // deserialization.
    get => XmlDateTimeOffsetHelper.Deserialize(EndDateStr);
    set => EndDateStr = XmlDateTimeOffsetHelper.Serialize(value);
  }

  [XmlElement("endDate")]
  public string EndDateStr { get; set; }

  [XmlAttribute("comment")]
  public string Comment { get; set; }

  /// <summary>
  /// Null when the defects element is absent; no empty default is set here.
  /// </summary>
  [XmlArray("defects")]
  [XmlArrayItem("defect", typeof(DefectXml))]
  public DefectXml[] DefectList { get; set; }
}
