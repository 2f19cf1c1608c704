using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Result of a parameter set task: the stored id and name.
/// </summary>
[XmlType("taskResultParameterSet")]
public class XmlTaskResultParameterSet : XmlTaskResultBase
{
	[XmlAttribute("id")]
	public long Id { get; set; }

	[XmlAttribute("name")]
	public string Name { get; set; }
}
