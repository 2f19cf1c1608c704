using System.Xml.Serialization;

namespace Lanlafen.DORSANEX.Contracts;

/// <summary>
/// Атрибут устройства.
/// </summary>
[XmlType("opcUaDeviceAttributeInfo")]
public class XmlOpcUaDeviceAttribute
{
	/// <summary>
	/// Имя атрибута.
	/// </summary>
	[XmlAttribute("name")]
	public string Name { get; set; }

	/// <summary>
	/// Значение атрибута.
	/// </summary>
	[XmlAttribute("value")]
	public string Value { get; set; }

	/// <summary>
	/// Тип атрибута.
	/// </summary>
	[XmlAttribute("type")]
	public TypeCode Type { get; set; }
}
