/*
 * XML technology stage carrying only its name attribute.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

using System.Xml.Serialization;

[XmlType("technologyStage")]
public class XmlExportTechnologyStage
{
  [XmlAttribute("name")]
  public string Name { get; set; }
}
