using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// The root element name selects the operation; the reason payload is shared with
  /// createOrUpdateDowntimeReason.
  /// </summary>
  [XmlRoot("createDowntimeReason", Namespace = "http://x-tensive.com/dorsanex/task")]
  public class CreateDowntimeReasonTaskXml : XmlTaskBase
  {
    /// <summary>
    /// Downtime reason.
    /// </summary>
    [XmlElement("reason")]
    public DowntimeReasonXml Reason { get; set; }
  }

  /// <summary>
  /// Same payload as createDowntimeReason; only the root element name differs.
  /// </summary>
  [XmlRoot("createOrUpdateDowntimeReason", Namespace = "http://x-tensive.com/dorsanex/task")]
  public class CreateOrUpdateDowntimeReasonTaskXml : XmlTaskBase
  {
    /// <summary>
    /// Downtime reason.
    /// </summary>
    [XmlElement("reason")]
    public DowntimeReasonXml Reason { get; set; }
  }

  /// <summary>
  /// Обертка для класса DowntimeReasonXml
  /// </summary>
  [XmlType("downtimeReason", Namespace = "http://x-tensive.com/dorsanex/catalog")]
  public class DowntimeReasonXml : ExtraFieldContainerXml
  {
    /// <summary>
    /// Reason name.
    /// </summary>
    [XmlAttribute("name")]
    public string Name { get; set; }

    /// <summary>
    /// Reason color.
    /// </summary>
    [XmlAttribute("color")]
    public string Color { get; set; }

    /// <summary>
    /// Reason type.
    /// </summary>
    [XmlElement("reasonType")]
    public DowntimeReasonTypeXml ReasonType { get; set; }

    /// <summary>
    /// Reason category.
    /// </summary>
    [XmlAttribute("reasonCategory")]
    public DowntimeCategory ReasonCategory { get; set; }

    /// <summary>
    /// Allow to set reason in analytics.
    /// </summary>
    [XmlAttribute("allowSetInAnalytics")]
    public bool AllowSetInAnalytics { get; set; }

    /// <summary>
    /// Allow to set reason in operator.
    /// </summary>
    [XmlAttribute("allowSetInOperator")]
    public bool AllowSetInOperator { get; set; }
  }

  /// <summary>
  /// A removal matches the downtime reason by name only.
  /// </summary>
  [XmlRoot("removeDowntimeReason", Namespace = "http://x-tensive.com/dorsanex/task")]
  public class RemoveDowntimeReasonTaskXml : XmlTaskBase
  {
    /// <summary>
    /// Reason name.
    /// </summary>
    [XmlAttribute("name")]
    public string Name { get; set; }
  }
}
