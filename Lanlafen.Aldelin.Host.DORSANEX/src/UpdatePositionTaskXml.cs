using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Name selects the position to update; Position carries the new values, which may include a new name.
/// </summary>
[XmlRoot("updatePosition", Namespace = XmlNamespaces.Task)]
public class UpdatePositionTaskXml : XmlTaskBase
{
	[XmlAttribute("name")]
	public string Name { get; set; }

	[XmlElement("position")]
	public PositionXml Position { get; set; }
}
