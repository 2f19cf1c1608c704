/*
 * Names the technology version to remove through its identity element; the task has no version
 * body.
 */
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	[XmlRoot("removeTechnologyVersion", Namespace = "http://x-tensive.com/dorsanex/task")]
	public class RemoveTechnologyVersionXmlTask : XmlTaskBase
	{
		[XmlElement("versionIdent")]
		public TechnologyVersionIdentXml VersionIdent { get; set; }
	}
}
