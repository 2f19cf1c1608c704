/*
 * Defines XML task roots that create, or create-or-update, a processing type carried in a
 * "processingType" element, plus a removal task keyed by the name attribute. On top of the
 * extra-field container base, the payload adds only the name.
 */
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  #region ProcessingType

  [XmlRoot("createOrUpdateProcessingType", Namespace = "http://x-tensive.com/dorsanex/task")]
  public class CreateOrUpdateProcessingTypeTaskXml : XmlTaskBase
  {
    /// <summary>
    /// Processing type.
    /// </summary>
    [XmlElement("processingType")]
    public ProcessingTypeXml ProcessingType { get; set; }
  }

  /// <summary>
  /// Shares the payload element name with the create-or-update root; the root element name alone
  /// selects which task this is.
  /// </summary>
  [XmlRoot("createProcessingType", Namespace = "http://x-tensive.com/dorsanex/task")]
  public class CreateProcessingTypeTaskXml : XmlTaskBase
  {
    /// <summary>
    /// Processing type.
    /// </summary>
    [XmlElement("processingType")]
    public ProcessingTypeXml ProcessingType { get; set; }
  }

  /// <summary>
  /// Обертка для класса ProcessingTypeXml
  /// </summary>
  [XmlType("processingType", Namespace = "http://x-tensive.com/dorsanex/catalog")]
  public class ProcessingTypeXml : ExtraFieldContainerXml
  {
    /// <summary>
    /// Processing type code.
    /// </summary>
    [XmlAttribute("name")]
    public string Name { get; set; }
  }

  /// <summary>
  /// The name attribute here matches the payload's name attribute, so the same value identifies the
  /// processing type to remove.
  /// </summary>
  [XmlRoot("removeProcessingType", Namespace = "http://x-tensive.com/dorsanex/task")]
  public class RemoveProcessingTypeTaskXml : XmlTaskBase
  {
    /// <summary>
    /// Processing type code.
    /// </summary>
    [XmlAttribute("name")]
    public string Name { get; set; }
  } 

  #endregion
}
