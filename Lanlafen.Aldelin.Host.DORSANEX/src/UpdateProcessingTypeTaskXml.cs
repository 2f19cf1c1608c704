using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Name selects the processing type to update; ProcessingType carries the new values, which may include a new name.
/// </summary>
[XmlRoot("updateProcessingType", Namespace = XmlNamespaces.Task)]
public class UpdateProcessingTypeTaskXml : XmlTaskBase
{
	[XmlAttribute("name")]
	public string Name { get; set; }

	[XmlElement("processingType")]
	public ProcessingTypeXml ProcessingType { get; set; }
}
