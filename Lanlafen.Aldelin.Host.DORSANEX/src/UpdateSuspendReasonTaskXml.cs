using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Name selects the suspend reason to update; Reason carries the new values, which may include a new name.
/// </summary>
[XmlRoot("updateSuspendReason", Namespace = XmlNamespaces.Task)]
public class UpdateSuspendReasonTaskXml : XmlTaskBase
{
	[XmlAttribute("name")]
	public string Name { get; set; }

	[XmlElement("reason")]
	public SuspendReasonXml Reason { get; set; }
}
