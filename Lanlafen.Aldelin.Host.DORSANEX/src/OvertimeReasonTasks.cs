/*
 * Defines XML task roots that create, or create-or-update, an overtime reason carried in a
 * "reason" element, plus a removal task keyed by name.
 */
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  [XmlRoot("createOrUpdateOvertimeReason", Namespace = "http://x-tensive.com/dorsanex/task")]
  public class CreateOrUpdateOvertimeReasonTaskXml : XmlTaskBase
  {
    [XmlElement("reason")]
    public OvertimeReasonXml Reason { get; set; }
  }

  [XmlRoot("createOvertimeReason", Namespace = "http://x-tensive.com/dorsanex/task")]
  public class CreateOvertimeReasonTaskXml : XmlTaskBase
  {
    [XmlElement("reason")]
    public OvertimeReasonXml Reason { get; set; }
  }

  /// <summary>
  /// Unlike the other catalog wrappers shown, this one carries a separate code attribute alongside
  /// name and color, all as plain strings.
  /// </summary>
  [XmlType("overtimeReason", Namespace = "http://x-tensive.com/dorsanex/catalog")]
  public class OvertimeReasonXml : ExtraFieldContainerXml
  {
    [XmlAttribute("code")]
    public string Code { get; set; }

    [XmlAttribute("name")]
    public string Name { get; set; }

    [XmlAttribute("color")]
    public string Color { get; set; }
  }

  [XmlRoot("removeOvertimeReason", Namespace = "http://x-tensive.com/dorsanex/task")]
  public class RemoveOvertimeReasonTaskXml : XmlTaskBase
  {
    /// <summary>
    /// Removal identifies the reason by its name attribute, not by the code attribute that the
    /// payload also has.
    /// </summary>
    [XmlAttribute("name")]
    public string Name { get; set; }
  }
}
