using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Result of a brigade task: the stored brigade with the personnel numbers of its brigadier and employees.
/// </summary>
[XmlType("taskResultBrigade")]
public class XmlTaskResultBrigade : XmlTaskResultBase
{
	[XmlAttribute("id")]
	public long Id { get; set; }

	[XmlAttribute("name")]
	public string Name { get; set; }

	[XmlElement("brigadier")]
	public StaffPersonnelNumberXml BrigadierPersonnelNumber { get; set; }

	[XmlArray("employees")]
	[XmlArrayItem("personnelNumber")]
	public string[] Employees { get; set; }
}
