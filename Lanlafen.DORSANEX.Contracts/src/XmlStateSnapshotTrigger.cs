using System.Xml.Serialization;

namespace Lanlafen.DORSANEX.Contracts;

/// <summary>
/// Представляет параметры настройки состояния драйвера на базе триггера снимка в XML-формате настроек.
/// </summary>
[XmlType("stateSnapshotTrigger")]
public class XmlStateSnapshotTrigger
{
	/// <summary>
	/// Идентификатор снимка.
	/// </summary>
	[XmlAttribute("identifier")]
	public Guid SnapshotIdentifier { get; set; }
}
