/*
 * Identifies the product a technology produces, by product code and version number.
 */
using System.Xml.Serialization;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  [XmlType("producibleItem")]
  public class XmlTechnologyProducibleItem
  {
    [XmlAttribute("productCode")]
    public string ProductCode
    {
      get;
      set;
    }

    [XmlAttribute("versionNumber")]
    public int VersionNumber
    {
      get;
      set;
    }

    /// <summary>
    /// The parameterless constructor required by XmlSerializer.
    /// </summary>
    public XmlTechnologyProducibleItem()
    {
    }

    /// <summary>
    /// Copies the product's code and the version number from the given product version.
    /// </summary>
    public XmlTechnologyProducibleItem(ProductVersion productVersion)
    {
      ProductCode = productVersion.Product.Code;
      VersionNumber = productVersion.VersionNumber;
    }
  }
}
