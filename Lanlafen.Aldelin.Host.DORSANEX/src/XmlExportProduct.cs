/*
 * XML product element carrying the code and name as attributes.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

using System.Xml.Serialization;

[XmlType("product")]
public class XmlExportProduct
{
  [XmlAttribute("code")]
  public string Code { get; set; }

  [XmlAttribute("name")]
  public string Name { get; set; }
}
