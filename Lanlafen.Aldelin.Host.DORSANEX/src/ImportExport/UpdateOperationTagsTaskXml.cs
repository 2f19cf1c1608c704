/*
 * Maps the updateOperationTags task: the target operation's identifier and an optional tags
 * collection, which carries its own updateMethod attribute, Put by default.
 */
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.DORSANEX.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX.ImportExport;

[XmlRoot("updateOperationTags", Namespace = "http://x-tensive.com/dorsanex/task")]
public class UpdateOperationTagsTaskXml : XmlTaskBase
{
	[XmlAttribute("operationIdentifier")]
	public string ExternalIdentifier { get; set; }

	[XmlElement("tags")]
	public TagCollectionXml? Tags { get; set; }
}
