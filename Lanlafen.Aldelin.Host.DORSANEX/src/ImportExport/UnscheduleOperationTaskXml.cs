/*
 * Maps the unscheduleOperation task, which carries only the operationIdentifier of the operation
 * to take off the schedule.
 */
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX.ImportExport;

[XmlRoot("unscheduleOperation", Namespace = "http://x-tensive.com/dorsanex/task")]
public class UnscheduleOperationTaskXml : XmlTaskBase
{
	[XmlAttribute("operationIdentifier")]
	public string ExternalIdentifier { get; set; }
}
