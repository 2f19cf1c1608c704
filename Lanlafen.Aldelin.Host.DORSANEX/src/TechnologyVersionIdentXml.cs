/*
 * Identifies a technology version by technology identifier, technology name and version number,
 * all bound as XML attributes. VersionNumber stays 0 when its attribute is absent.
 */
using System.Xml.Serialization;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	[XmlType("technologyVersionIdent")]
	public class TechnologyVersionIdentXml
	{
		[XmlAttribute("technologyIdentifier")]
		public string? TechnologyExternalIdentifier { get; set; }

		[XmlAttribute("technologyName")]
		public string? TechnologyName { get; set; }

		[XmlAttribute("versionNumber")]
		public int VersionNumber { get; set; }
	}
}
