/*
 * Shapes one downtime for XML serialization as a downtime element. It holds the equipment name,
 * category, start, end, duration and an optional external order reference, with messages and
 * reasons as wrapper arrays of message and reason items. Element names here must match the
 * downtime schema that the validator loads.
 */
using DORSANEX.Core.ImportExport;
using System.Xml.Serialization;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  [XmlType("downtime")]
  public class XmlDowntimeExport
  {
    [XmlElement("equipment")]
    public string Equipment { get; set; }

    [XmlElement("downtimeType")]
    public DowntimeCategory DowntimeType { get; set; }

    [XmlElement("startTime")]
    public XmlDateTimeOffset StartTime { get; set; }

    [XmlElement("endTime")]
    public XmlDateTimeOffset EndTime { get; set; }

    [XmlElement("duration")]
    public XmlTimeSpan Duration { get; set; }

    [XmlElement("externalOrder")]
    public string ExternalOrderReference { get; set; }

    [XmlArray("messages"), XmlArrayItem("message")]
    public XmlExportMessageEvent[] Messages { get; set; }

    [XmlArray("reasons"), XmlArrayItem("reason")]
    public XmlDowntimeReasonExport[] Reasons { get; set; }
  }
}
