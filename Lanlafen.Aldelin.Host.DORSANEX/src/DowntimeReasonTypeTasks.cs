using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// The root name selects the operation; the payload is the same reasonType element that a
  /// downtime reason embeds.
  /// </summary>
  [XmlRoot("createDowntimeReasonType", Namespace = "http://x-tensive.com/dorsanex/task")]
  public class CreateDowntimeReasonTypeTaskXml : XmlTaskBase
  {
    /// <summary>
    /// Downtime reason type.
    /// </summary>
    [XmlElement("reasonType")]
    public DowntimeReasonTypeXml ReasonType { get; set; }
  }

  /// <summary>
  /// Same payload as the create task; only the root element name differs.
  /// </summary>
  [XmlRoot("createOrUpdateDowntimeReasonType", Namespace = "http://x-tensive.com/dorsanex/task")]
  public class CreateOrUpdateDowntimeReasonTypeTaskXml : XmlTaskBase
  {
    /// <summary>
    /// Downtime reason type.
    /// </summary>
    [XmlElement("reasonType")]
    public DowntimeReasonTypeXml ReasonType { get; set; }
  }

  /// <summary>
  /// Обертка для класса DowntimeReasonTypeXml
  /// </summary>
  [XmlType("downtimeReasonType", Namespace = "http://x-tensive.com/dorsanex/catalog")]
  public class DowntimeReasonTypeXml : ExtraFieldContainerXml
  {
    /// <summary>
    /// Reason type name.
    /// </summary>
    [XmlAttribute("name")]
    public string Name { get; set; }
  }

  /// <summary>
  /// A removal matches the downtime reason type by name only.
  /// </summary>
  [XmlRoot("removeDowntimeReasonType", Namespace = "http://x-tensive.com/dorsanex/task")]
  public class RemoveDowntimeReasonTypeTaskXml : XmlTaskBase
  {
    /// <summary>
    /// Reason type name.
    /// </summary>
    [XmlAttribute("name")]
    public string Name { get; set; }
  }
}
