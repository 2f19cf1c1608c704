/*
 * Maps the updateOperationDocuments task: the operationIdentifier of the target operation and an
 * optional documentLinks element, which stays null when absent.
 */
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX.ImportExport;

[XmlRoot("updateOperationDocuments", Namespace = "http://x-tensive.com/dorsanex/task")]
public class UpdateOperationDocumentsTaskXml : XmlTaskBase
{
	[XmlAttribute("operationIdentifier")]
	public string ExternalIdentifier { get; set; }

	[XmlElement("documentLinks")]
	public DocumentLinkCollectionXml? DocumentLinks { get; set; }
}
