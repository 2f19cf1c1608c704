/*
 * Maps a shift target in the schedule namespace, with identifier, personnel number, and start and
 * end dates as attributes, plus a list of target items.
 */
using System;
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[XmlType("shiftTarget", Namespace = TaskNamespaces.Schedule)]
public class ShiftTargetXml
{
  [XmlAttribute("identifier")]
  public string ExternalIdentifier { get; set; }

  [XmlAttribute("personnelNumber")]
  public string PersonnelNumber { get; set; }


  [XmlIgnore]
  public DateTimeOffset StartDate
  {
    // Each read parses the stored string again, and the serializer sees only StartDateInternal.
    get => XmlDateTimeOffsetHelper.Deserialize(StartDateInternal);
    set => StartDateInternal = XmlDateTimeOffsetHelper.Serialize(value);
  }

  [XmlAttribute("startDate")]
  public string StartDateInternal { get; set; }


  [XmlIgnore]
  public DateTimeOffset EndDate
  {
    get => XmlDateTimeOffsetHelper.Deserialize(EndDateInternal);
    set => EndDateInternal = XmlDateTimeOffsetHelper.Serialize(value);
  }

  [XmlAttribute("endDate")]
  public string EndDateInternal { get; set; }

  /// <summary>
  /// Targets serializes as a targets wrapper that holds one target element per item.
  /// </summary>
  [XmlArray("targets")]
  [XmlArrayItem("target")]
  public TargetXml[] Targets { get; set; }
}
