/*
 * XML shape of a technology version: the name, version name and number are attributes, with
 * product and product version as child elements.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

using System.Xml.Serialization;

[XmlType("technology")]
public class XmlExportTechnology
{
  [XmlAttribute("technologyName")]
  public string TechnologyName { get; set; }

  [XmlAttribute("technologyVersionName")]
  public string TechnologyVersionName { get; set; }

  [XmlAttribute("technologyVersionNumber")]
  public int TechnologyVersionNumber { get; set; }

  /// <summary>
  /// With IsNullable false, a null Product is omitted rather than written as a nil element.
  /// </summary>
  [XmlElement("product", IsNullable = false)]
  public XmlExportProduct Product { get; set; }

  [XmlElement("productVersion", IsNullable = false)]
  public XmlExportProductVersion ProductVersion { get; set; }
}
