using System.Xml.Serialization;

namespace Lanlafen.DORSANEX.Contracts;

/// <summary>
/// Представляет устройство.
/// </summary>
[XmlType("opcUaDevice")]
public class XmlOpcUaDevice
{
	/// <summary>
	/// Номер устройства.
	/// </summary>
	[XmlAttribute("number")]
	public int Number { get; set; }

	/// <summary>
	/// Название устройства.
	/// </summary>
	[XmlAttribute("name")]
	public string Name { get; set; }

	/// <summary>
	/// Класс устройства.
	/// </summary>
	[XmlAttribute("class")]
	public DriverDeviceClass Class { get; set; }

	/// <summary>
	/// Список атрибутов устройства.
	/// </summary>
	[XmlArray("attributes")]
	public XmlOpcUaDeviceAttribute[] Attributes { get; set; }

	/// <summary>
	/// Список дочерних устройств.
	/// </summary>
	[XmlArray("children")]
	public XmlOpcUaDevice[] Children { get; set; }
}
