using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Name selects the program type to update; ProgramType carries the new values, which may include a new name.
/// </summary>
[XmlRoot("updateProgramType", Namespace = XmlNamespaces.Task)]
public class UpdateProgramTypeTaskXml : XmlTaskBase
{
	[XmlAttribute("name")]
	public string Name { get; set; }

	[XmlElement("programType")]
	public ProgramTypeXml ProgramType { get; set; }
}
