using System.Xml.Serialization;

namespace Lanlafen.DORSANEX.Contracts;

/// <summary>
/// Представляет параметры настройки состояния драйвера на базе триггера состояния в XML-формате настроек.
/// </summary>
[XmlType("stateStateTrigger")]
public class XmlStateStateTrigger
{
	/// <summary>
	/// Идентификатор состояния драйвера.
	/// </summary>
	[XmlAttribute("identifier")]
	public Guid DriverStateIdentifier { get; set; }
}
