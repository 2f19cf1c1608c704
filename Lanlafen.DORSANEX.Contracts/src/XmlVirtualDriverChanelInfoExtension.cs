using System.Xml.Serialization;

namespace Lanlafen.DORSANEX.Contracts;

/// <summary>
/// Канал виртуального устройства.
/// </summary>
[XmlType("virtualChanelInfo")]
public class XmlVirtualDriverChanelInfoExtension
{
	/// <summary>
	/// Имя канала.
	/// </summary>
	[XmlAttribute("name")]
	public string Name { get; set; }

	/// <summary>
	/// Кол-во осей.
	/// </summary>
	[XmlAttribute("axisCount")]
	public int AxisCount { get; set; }

	/// <summary>
	/// Кол-во шпинделей.
	/// </summary>
	[XmlAttribute("spindelCount")]
	public int SpindelCount { get; set; }
}
