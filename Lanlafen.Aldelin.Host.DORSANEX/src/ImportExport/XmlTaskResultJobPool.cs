/*
 * Result of a job-pool task, giving the pool's numeric id and its name as child elements.
 */
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX.ImportExport;

[XmlType("taskResultJobPool")]
public class XmlTaskResultJobPool : XmlTaskResultBase
{
	[XmlElement("id")]
	public long Id { get; set; }

	[XmlElement("name")]
	public string? Name { get; set; }
}
