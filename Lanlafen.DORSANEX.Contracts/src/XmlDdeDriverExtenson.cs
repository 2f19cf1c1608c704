using System.Xml.Serialization;

namespace Lanlafen.DORSANEX.Contracts;

/// <summary>
/// Расширение драйвера DDE для устройства.
/// </summary>
[XmlType("dde")]
public class XmlDdeDriverExtenson
{
	/// <summary>
	/// A token that shows specific DDE service.
	/// </summary>
	[XmlAttribute("service")]
	public string Service { get; set; }

	/// <summary>
	/// A DDE topic.
	/// </summary>
	[XmlAttribute("topic")]
	public string Topic { get; set; }

	/// <summary>
	/// A flag whether a driver has to use the tool catalogue or not.
	/// </summary>
	[XmlAttribute("toolCatalogue")]
	public bool UseToolCatalogue { get; set; }
}
