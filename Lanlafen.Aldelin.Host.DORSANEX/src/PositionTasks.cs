/*
 * Defines XML task roots that create, or create-or-update, a position carried in a "position"
 * element, and a removal task that names the position by attribute. The task roots use the task
 * namespace, while the payload type uses the catalog namespace.
 */
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  [XmlRoot("createOrUpdatePosition", Namespace = "http://x-tensive.com/dorsanex/task")]
  public class CreateOrUpdatePositionTaskXml : XmlTaskBase
  {
    /// <summary>
    /// Position.
    /// </summary>
    [XmlElement("position")]
    public PositionXml Position { get; set; }
  }

  /// <summary>
  /// Same payload element as the create-or-update root; only the root element name tells the two
  /// tasks apart.
  /// </summary>
  [XmlRoot("createPosition", Namespace = "http://x-tensive.com/dorsanex/task")]
  public class CreatePositionTaskXml : XmlTaskBase
  {
    /// <summary>
    /// Position.
    /// </summary>
    [XmlElement("position")]
    public PositionXml Position { get; set; }
  }

  /// <summary>
  /// Обертка для класса PositionXml
  /// </summary>
  [XmlType("position", Namespace = "http://x-tensive.com/dorsanex/catalog")]
  public class PositionXml : ExtraFieldContainerXml
  {
    /// <summary>
    /// Position code.
    /// </summary>
    [XmlAttribute("name")]
    public string Name { get; set; }
  }

  /// <summary>
  /// Removal carries only the name attribute that the payload's name also uses, with no position
  /// element.
  /// </summary>
  [XmlRoot("removePosition", Namespace = "http://x-tensive.com/dorsanex/task")]
  public class RemovePositionTaskXml : XmlTaskBase
  {
    /// <summary>
    /// Position code.
    /// </summary>
    [XmlAttribute("name")]
    public string Name { get; set; }
  }
}
