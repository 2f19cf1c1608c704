using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Result of an overtime reason task: the stored id, name and color.
/// </summary>
[XmlType("taskResultOvertimeReason")]
public class XmlTaskResultOvertimeReason : XmlTaskResultBase
{
	[XmlAttribute("id")]
	public long Id { get; set; }

	[XmlAttribute("name")]
	public string Name { get; set; }

	[XmlAttribute("color")]
	public string Color { get; set; }
}
