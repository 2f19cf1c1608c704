/*
 * Identifies one stage of one technology version by the technology's external identifier, its
 * name, the version number and the stage number. All four are attributes, and the integer ones
 * read as 0 when absent.
 */
using System.Xml.Serialization;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX.ImportExport;

[XmlType("technologyStageIdent")]
public class TechnologyStageIdentXml
{
	[XmlAttribute("technologyIdentifier")]
	public string? TechnologyExternalIdentifier { get; set; }

	[XmlAttribute("technologyName")]
	public string? TechnologyName { get; set; }

	[XmlAttribute("versionNumber")]
	public int VersionNumber { get; set; }

	[XmlAttribute("stageNumber")]
	public int StageNumber { get; set; }
}
