using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Name selects the downtime reason to update; Reason carries the new values, which may include a new name.
/// </summary>
[XmlRoot("updateDowntimeReason", Namespace = XmlNamespaces.Task)]
public class UpdateDowntimeReasonTaskXml : XmlTaskBase
{
	[XmlAttribute("name")]
	public string Name { get; set; }

	[XmlElement("reason")]
	public DowntimeReasonXml Reason { get; set; }
}
