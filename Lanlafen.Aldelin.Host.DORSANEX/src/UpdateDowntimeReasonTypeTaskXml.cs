using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Name selects the downtime reason type to update; ReasonType carries the new values, which may include a new name.
/// </summary>
[XmlRoot("updateDowntimeReasonType", Namespace = XmlNamespaces.Task)]
public class UpdateDowntimeReasonTypeTaskXml : XmlTaskBase
{
	[XmlAttribute("name")]
	public string Name { get; set; }

	[XmlElement("reasonType")]
	public DowntimeReasonTypeXml ReasonType { get; set; }
}
