using System.Xml.Serialization;

namespace Lanlafen.DORSANEX.Contracts;

/// <summary>
/// Расширение драйвера для устройства.
/// </summary>
[XmlType("device")]
public class XmlDriverExtention
{
	/// <summary>
	/// IP-адрес.
	/// </summary>
	[XmlAttribute("ipAddress")]
	public string IpAddress { get; set; }

	/// <summary>
	/// Порт.
	/// </summary>
	[XmlAttribute("port")]
	public ushort Port { get; set; }

	/// <summary>
	/// Признак того, что устройство не поддерживает общие данные.
	/// </summary>
	[XmlAttribute("hasNoCommonData")]
	public bool HasNoCommonData { get; set; }

	/// <summary>
	/// Конфигурация драйвера, реализующего взаимодействие с устройством по протоколу OPC UA.
	/// </summary>
	[XmlElement("opcUa")]
	public XmlOpcUaExtension OpcUa { get; set; }

	/// <summary>
	/// Конфигурация драйвера, реализующего взаимодействие с устройствами под управлением OKUMA.
	/// </summary>
	[XmlElement("okuma")]
	public XmlOkumaDriverExtention Okuma { get; set; }

	/// <summary>
	/// Конфигурация драйвера, реализующего взаимодействие с устройствами под управлением FANUC CNC.
	/// </summary>
	[XmlElement("fanucexperimental")]
	public XmlFanucDriverExtention Fanuc { get; set; }

	/// <summary>
	/// Конфигурация драйвера, реализующего взаимодействие с устройствами под управлением SINUMERIK.
	/// </summary>
	[XmlElement("siemensS7")]
	public XmlSiemensS7DriverExtention SiemensS7 { get; set; }

	/// <summary>
	/// Конфигурация драйвера виртуального устройства.
	/// </summary>
	[XmlElement("virtual")]
	public XmlVirtualDriverExtension Virtual { get; set; }

	/// <summary>
	/// Конфигурация драйвера, реализующего взаимодействие с устройствами с интерфейсом OPERATE.
	/// </summary>
	[XmlElement("operate")]
	public XmlOperateDriverExtenson Operate { get; set; }

	/// <summary>
	/// Конфигурация драйвера, реализующего взаимодействие с устройствами в режиме обмена данными DDE (Dynamic Data Exchange).
	/// </summary>
	[XmlElement("dde")]
	public XmlDdeDriverExtenson Dde { get; set; }

	/// <summary>
	/// Конфигурация драйвера, реализующего взаимодействие с устройством по протоколу SSH.
	/// </summary>
	[XmlElement("ssh")]
	public XmlSshDriverExtenson Ssh { get; set; }

	/// <summary>
	/// Конфигурация драйвера, реализующего взаимодействие с устройствами Dornier.
	/// </summary>
	[XmlElement("dornier")]
	public XmlDornierDriverExtension Dornier { get; set; }

	/// <summary>
	/// Конфигурация драйвера, реализующего взаимодействие с устройствами IFM.
	/// </summary>
	[XmlElement("ifm")]
	public XmlIfmDriverExtension Ifm { get; set; }

	/// <summary>
	/// Configuration of the driver for Heidenhain controllers.
	/// </summary>
	[XmlElement("heidenhain")]
	public XmlHeidenhainDriverExtention Heidenhain { get; set; }

	/// <summary>
	/// Configuration of the driver for BaltSystem controllers.
	/// </summary>
	[XmlElement("baltSystem")]
	public XmlBaltSystemDriverExtention BaltSystem { get; set; }

	/// <summary>
	/// Configuration of the driver for Mayak controllers.
	/// </summary>
	[XmlElement("mayak")]
	public XmlMayakDriverExtention Mayak { get; set; }
}
