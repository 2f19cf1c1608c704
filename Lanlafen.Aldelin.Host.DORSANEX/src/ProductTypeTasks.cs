/*
 * Defines XML task roots that create, or create-or-update, a product type carried in a
 * "productType" element, and a removal task keyed by the name attribute. The payload's XML type is
 * named just "type" in the catalog namespace, while the element that carries it in the tasks is
 * "productType".
 */
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  #region ProductType

  [XmlRoot("createOrUpdateProductType", Namespace = "http://x-tensive.com/dorsanex/task")]
  public class CreateOrUpdateProductTypeTaskXml : XmlTaskBase
  {
    /// <summary>
    /// Product type.
    /// </summary>
    [XmlElement("productType")]
    public ProductTypeXml ProductType { get; set; }
  }

  /// <summary>
  /// The root element name alone distinguishes this task from the create-or-update task; both carry
  /// the same payload element.
  /// </summary>
  [XmlRoot("createProductType", Namespace = "http://x-tensive.com/dorsanex/task")]
  public class CreateProductTypeTaskXml : XmlTaskBase
  {
    /// <summary>
    /// Product type.
    /// </summary>
    [XmlElement("productType")]
    public ProductTypeXml ProductType { get; set; }
  }

  /// <summary>
  /// Обертка для класса ProductTypeXml
  /// </summary>
  [XmlType("type", Namespace = "http://x-tensive.com/dorsanex/catalog")]
  public class ProductTypeXml : ExtraFieldContainerXml
  {
    /// <summary>
    /// Product type code.
    /// </summary>
    [XmlAttribute("name")]
    public string Name { get; set; }
  }

  /// <summary>
  /// Removal names the product type by the same name attribute the payload uses.
  /// </summary>
  [XmlRoot("removeProductType", Namespace = "http://x-tensive.com/dorsanex/task")]
  public class RemoveProductTypeTaskXml : XmlTaskBase
  {
    /// <summary>
    /// Product type code.
    /// </summary>
    [XmlAttribute("name")]
    public string Name { get; set; }
  } 

  #endregion
}
