using System.ComponentModel;
using System.Xml.Serialization;

namespace Lanlafen.DORSANEX.Contracts;

/// <summary>
/// Представляет параметры настройки состояния драйвера на базе триггера таймера в XML-формате настроек.
/// </summary>
[XmlType("stateTimerTrigger")]
public class XmlStateTimerTrigger
{
	/// <summary>
	/// Период таймера (строковое представление).
	/// </summary>
	[XmlAttribute("period")]
	[EditorBrowsable(EditorBrowsableState.Never)]
	[Browsable(false)]
	public string PeriodString { get; set; }

	/// <summary>
	/// Период таймера.
	/// </summary>
	[XmlIgnore]
	public TimeSpan Period
	{
		// Throws when PeriodString is null or not a TimeSpan format, e.g. "00:00:05" is five
		// seconds.
		get => TimeSpan.Parse(PeriodString);
		set => PeriodString = value.ToString();
	}
}
