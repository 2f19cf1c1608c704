using System.Xml.Serialization;

namespace Lanlafen.DORSANEX.Contracts;

/// <summary>
/// Представляет состояние драйвера в XML-формате настроек. Содержит набор триггеров и одного провайдера.
/// </summary>
[XmlType("driverState")]
public class XmlDriverState
{
	/// <summary>
	/// Идентификатор состояния драйвера.
	/// </summary>
	[XmlAttribute("identifier")]
	public Guid Identifier { get; set; }

	/// <summary>
	/// Имя состояния драйвера.
	/// </summary>
	[XmlAttribute("name")]
	public string Name { get; set; }

	/// <summary>
	/// Класс устройства.
	/// </summary>
	[XmlAttribute("deviceClass")]
	public DriverDeviceClass DeviceClass { get; set; }

	/// <summary>
	/// Номер устройства.
	/// </summary>
	[XmlAttribute("deviceNumber")]
	public int DeviceNumber { get; set; }

	/// <summary>
	/// Список триггеров состояния драйвера.
	/// </summary>
	[XmlArray("stateTriggers")]
	[XmlArrayItem(typeof (XmlStateTrigger), ElementName = "stateTrigger")]
	public XmlStateTrigger[] Triggers { get; set; }

	/// <summary>
	/// Поставщик значений состояния драйвера.
	/// </summary>
	[XmlElement("stateProvider")]
	public XmlStateProvider Provider { get; set; }

	/// <summary>
	/// Признак активности состояния драйвера.
	/// </summary>
	[XmlAttribute("isActive")]
	public bool IsActive { get; set; }

	/// <summary>
	/// Признак публикации состояния драйвера.
	/// </summary>
	[XmlAttribute("publish")]
	public bool Publish { get; set; }

	/// <summary>
	/// Группа состояния драйвера.
	/// </summary>
	[XmlAttribute("group")]
	public string Group { get; set; }

	/// <summary>
	/// Identifier of the driver the state belongs to.
	/// </summary>
	[XmlAttribute("driverIdentifier")]
	public Guid DriverIdentifier { get; set; }

	/// <summary>
	/// Identifier of the server state this driver state fills.
	/// </summary>
	[XmlAttribute("stateIdentifier")]
	public Guid StateIdentifier { get; set; }

	/// <summary>
	/// Identifier of the driver state in an outside system.
	/// </summary>
	[XmlAttribute("externalIdentifier")]
	public string ExternalIdentifier { get; set; }
}
