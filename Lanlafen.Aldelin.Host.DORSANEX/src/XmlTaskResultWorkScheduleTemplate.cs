using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Result of a work schedule template task: the stored template with its shifts.
/// </summary>
[XmlType("taskResultWorkScheduleTemplate")]
public class XmlTaskResultWorkScheduleTemplate : XmlTaskResultBase
{
	[XmlAttribute("id")]
	public long Id { get; set; }

	[XmlAttribute("name")]
	public string Name { get; set; }

	[XmlAttribute("daysCount")]
	public int DaysCount { get; set; }

	[XmlArray("shifts")]
	[XmlArrayItem("shift")]
	public WorkScheduleTemplateShiftXml[] Shifts { get; set; }
}
