using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Name selects the brigade to update; Brigade carries the new values, which may include a new name.
/// </summary>
[XmlRoot("updateBrigade", Namespace = XmlNamespaces.Task)]
public class UpdateBrigadeTaskXml : XmlTaskBase
{
	[XmlAttribute("name")]
	public string Name { get; set; }

	[XmlElement("brigade")]
	public BrigadeXml Brigade { get; set; }
}
