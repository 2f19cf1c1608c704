/*
 * Shapes one downtime reason for XML: its own start, end and duration, the reason text, and the
 * user. Because of IsNullable, a missing user is written as a nil element.
 */
using DORSANEX.Core.ImportExport;
using System.Xml.Serialization;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  [XmlType("downtimeReason")]
  public class XmlDowntimeReasonExport
  {
    [XmlElement("startTime")]
    public XmlDateTimeOffset StartTime { get; set; }

    [XmlElement("endTime")]
    public XmlDateTimeOffset EndTime { get; set; }

    [XmlElement("duration")]
    public XmlTimeSpan Duration { get; set; }

    [XmlElement("reason")]
    public string Reason { get; set; }

    [XmlElement("user", IsNullable = true)]
    public XmlExportOperator User { get; set; }
  }
}
