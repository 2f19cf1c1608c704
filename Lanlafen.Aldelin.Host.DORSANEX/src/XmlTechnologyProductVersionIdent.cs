/*
 * XML shape for a product code and version number, both written as attributes under the XML type
 * name productVersionIdent.
 */
using DORSANEX.Core.Contracts;
using System.Xml.Serialization;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[XmlType("productVersionIdent")]
public class XmlTechnologyProductVersionIdent
{
	[XmlAttribute("productCode")]
	public string ProductCode { get; set; }

	[XmlAttribute("versionNumber")]
	public int VersionNumber { get; set; }
}
