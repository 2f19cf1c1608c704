using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Name selects the shift to update; Shift carries the new values, which may include a new name.
/// </summary>
[XmlRoot("updateShift", Namespace = XmlNamespaces.Task)]
public class UpdateShiftTaskXml : XmlTaskBase
{
	[XmlAttribute("name")]
	public string Name { get; set; }

	[XmlElement("shift")]
	public ShiftXml Shift { get; set; }
}
