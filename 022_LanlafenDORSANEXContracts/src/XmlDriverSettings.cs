using System.Xml.Serialization;

namespace Lanlafen.DORSANEX.Contracts;

/// <summary>
/// Общие настройки конфигурации драйвера.
/// </summary>
[XmlRoot("root", Namespace = "http://x-tensive.com/dorsanex/driver-config")]
public class XmlDriverSettings
{
	/// <summary>
	/// Драйвер.
	/// </summary>
	[XmlElement("driver")]
	public XmlDriver Driver { get; set; }
}
