/*
 * XML shape of a machine message event, written as child elements. The start, end and duration use
 * the library's XML wrapper types, followed by the type, code and text.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

using System.Xml.Serialization;
using global::DORSANEX.Core.ImportExport;

[XmlType("messageEvent")]
public class XmlExportMessageEvent
{
  [XmlElement("startTime")]
  public XmlDateTimeOffset StartTime { get; set; }

  [XmlElement("endTime")]
  public XmlDateTimeOffset EndTime { get; set; }

  [XmlElement("duration")]
  public XmlTimeSpan Duration { get; set; }

  [XmlElement("type")]
  public XmlMachineMessageType Type { get; set; }

  [XmlElement("code")]
  public string Code { get; set; }

  [XmlElement("text")]
  public string Text { get; set; }
}
