using System.Xml.Serialization;

namespace Lanlafen.DORSANEX.Contracts;

/// <summary>
/// Расширение драйвера для виртуального устройства.
/// </summary>
[XmlType("virtual")]
public class XmlVirtualDriverExtension
{
	/// <summary>
	/// Каналы виртуального устройства.
	/// </summary>
	[XmlArray("chanels")]
	public XmlVirtualDriverChanelInfoExtension[] Chanels { get; set; }
}
