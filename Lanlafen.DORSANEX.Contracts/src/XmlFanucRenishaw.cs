using System.Xml.Serialization;

namespace Lanlafen.DORSANEX.Contracts;

/// <summary>
/// Настройки драйвера FANUC для Renishaw.
/// </summary>
[XmlType("fanucRenishaw")]
public class XmlFanucRenishaw
{
	/// <summary>
	/// Номер строки ответа, содержащей серийный номер Renishaw.
	/// </summary>
	[XmlAttribute("serialNumberRow")]
	public int SerialNumberRow { get; set; }

	/// <summary>
	/// Номер первой строки ответа для Renishaw.
	/// </summary>
	[XmlAttribute("startRow")]
	public int StartRow { get; set; }

	/// <summary>
	/// Номер последней строки ответа для Renishaw.
	/// </summary>
	/// <remarks>
	/// <seealso cref="StartRow"/>
	/// </remarks>
	[XmlAttribute("endRow")]
	public int EndRow { get; set; }
}
