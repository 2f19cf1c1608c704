/*
 * XML product version holding only the version number.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

using System.Xml.Serialization;

[XmlType("productVersion")]
public class XmlExportProductVersion
{
  [XmlAttribute("versionNumber")]
  public int VersionNumber { get; set; }
}
