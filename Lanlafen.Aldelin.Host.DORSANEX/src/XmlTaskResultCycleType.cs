/*
 * Is the XML result of a cycle-type task, reporting the entity's id and name as attributes.
 */
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[XmlType("taskResultCycleType")]
public class XmlTaskResultCycleType : XmlTaskResultBase
{
	[XmlAttribute("id")]
	public long Id
	{
		get;
		set;
	}

	[XmlAttribute("name")]
	public string? Name
	{
		get;
		set;
	}
}
