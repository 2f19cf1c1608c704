using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Name selects the overtime reason to update; Reason carries the new values, which may include a new name.
/// </summary>
[XmlRoot("updateOvertimeReason", Namespace = XmlNamespaces.Task)]
public class UpdateOvertimeReasonTaskXml : XmlTaskBase
{
	[XmlAttribute("name")]
	public string Name { get; set; }

	[XmlElement("reason")]
	public OvertimeReasonXml Reason { get; set; }
}
