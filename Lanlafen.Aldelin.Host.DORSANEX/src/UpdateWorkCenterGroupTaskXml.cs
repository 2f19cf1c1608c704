using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Name selects the work center group to update; Group carries the new values, which may include a new name.
/// </summary>
[XmlRoot("updateWorkCenterGroup", Namespace = XmlNamespaces.Task)]
public class UpdateWorkCenterGroupTaskXml : XmlTaskBase
{
	[XmlAttribute("name")]
	public string Name { get; set; }

	[XmlElement("group")]
	public WorkCenterGroupXml Group { get; set; }
}
