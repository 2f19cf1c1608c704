using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Name selects the product type to update; ProductType carries the new values, which may include a new name.
/// </summary>
[XmlRoot("updateProductType", Namespace = XmlNamespaces.Task)]
public class UpdateProductTypeTaskXml : XmlTaskBase
{
	[XmlAttribute("name")]
	public string Name { get; set; }

	[XmlElement("productType")]
	public ProductTypeXml ProductType { get; set; }
}
