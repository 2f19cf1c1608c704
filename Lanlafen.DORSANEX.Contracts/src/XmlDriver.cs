using System.Xml.Serialization;

namespace Lanlafen.DORSANEX.Contracts;

/// <summary>
/// Представляет драйвер в XML-формате настроек.
/// </summary>
[XmlRoot("driver")]
public class XmlDriver
{
	/// <summary>
	/// Тип драйвера.
	/// </summary>
	[XmlAttribute("type")]
	public DorsanexDriverType Type { get; set; }

	/// <summary>
	/// Идентификатор драйвера.
	/// </summary>
	[XmlAttribute("identifier")]
	public Guid DriverIdentifier { get; set; }

	/// <summary>
	/// Название драйвера.
	/// </summary>
	[XmlAttribute("name")]
	public string Name { get; set; }

	/// <summary>
	/// Общие настройки драйвера.
	/// </summary>
	[XmlElement("commonSettings")]
	public XmlCommonSettings CommonSettings { get; set; }

	/// <summary>
	/// Флаг включенности драйвера.
	/// </summary>
	[XmlAttribute("enabled")]
	public bool Enabled { get; set; }

	/// <summary>
	/// Версия конфигурации драйвера.
	/// </summary>
	[XmlAttribute("ver")]
	public int ConfigurationVersion { get; set; }

	/// <summary>
	/// Флаг валидности конфигурации.
	/// </summary>
	[XmlIgnore]
	public bool IsValid { get; set; }

	/// <summary>
	/// расширение драйвера для устройства.
	/// </summary>
	[XmlElement("device")]
	public XmlDriverExtention Device { get; set; }

	/// <summary>
	/// Последовательный порт.
	/// </summary>
	[XmlElement("serialPort")]
	public XmlSerialPort SerialPort { get; set; }

	/// <summary>
	/// Список снимков.
	/// </summary>
	[XmlArray("snapshots")]
	[XmlArrayItem(typeof (XmlSnapshot), ElementName = "snapshot")]
	public XmlSnapshot[] Snapshots { get; set; }

	/// <summary>
	/// Список состояний.
	/// </summary>
	[XmlArray("states")]
	[XmlArrayItem(typeof (XmlDriverState), ElementName = "driverState")]
	public XmlDriverState[] States { get; set; }
}
