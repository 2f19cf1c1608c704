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

	/// <summary>
	/// States the driver states refer to.
	/// </summary>
	[XmlArray("states")]
	[XmlArrayItem(typeof(XmlState), ElementName = "state")]
	public XmlState[] States { get; set; }

	/// <summary>
	/// States of the driver.
	/// </summary>
	[XmlArray("driverStates")]
	[XmlArrayItem(typeof(XmlDriverState), ElementName = "driverState")]
	public XmlDriverState[] DriverStates { get; set; }
}
