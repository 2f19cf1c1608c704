using System.Xml.Serialization;

namespace Lanlafen.DORSANEX.Contracts;

/// <summary>
/// Представляет триггер состояния драйвера в XML-формате настроек.
/// </summary>
[XmlType("stateTrigger")]
public class XmlStateTrigger
{
	/// <summary>
	/// Идентификатор триггера состояния.
	/// </summary>
	[XmlAttribute("triggerIdentifier")]
	public Guid Identifier { get; set; }

	/// <summary>
	/// Тип триггера состояния.
	/// </summary>
	[XmlAttribute("triggerType")]
	public StateTriggerType Type { get; set; }

	/// <summary>
	/// Расширение триггера для триггера типа "Snapshot".
	/// </summary>
	[XmlElement("stateSnapshotTrigger")]
	public XmlStateSnapshotTrigger SnapshotExtension { get; set; }

	/// <summary>
	/// Расширение триггера для триггера типа "State".
	/// </summary>
	[XmlElement("stateStateTrigger")]
	public XmlStateStateTrigger StateExtension { get; set; }

	/// <summary>
	/// Расширение триггера для триггера типа "Timer".
	/// </summary>
	[XmlElement("stateTimerTrigger")]
	public XmlStateTimerTrigger TimerExtension { get; set; }
}
