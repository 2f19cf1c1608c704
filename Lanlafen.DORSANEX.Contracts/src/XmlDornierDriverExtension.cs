using System.Xml.Serialization;

namespace Lanlafen.DORSANEX.Contracts;

/// <summary>
/// Расширение драйвера для Dornier.
/// </summary>
[XmlType("dornier")]
public class XmlDornierDriverExtension
{
	/// <summary>
	/// Порт запросов Dornier.
	/// </summary>
	[XmlAttribute("requestsPort")]
	public ushort RequestsPort { get; set; }

	/// <summary>
	/// Порт ответов Dornier.
	/// </summary>
	[XmlAttribute("responsesPort")]
	public ushort ResponsesPort { get; set; }

	/// <summary>
	/// Версия ПО Dornier.
	/// </summary>
	[XmlAttribute("softwareVersion")]
	public string SoftwareVersion { get; set; }

	/// <summary>
	/// Флаг трассировки трафика.
	/// </summary>
	[XmlAttribute("trafficTrace")]
	public bool TrafficTrace { get; set; }

	/// <summary>
	/// Минимальная задержка перед первым запросом.
	/// </summary>
	[XmlAttribute("minDelayBeforeFirstRequest")]
	public int MinDelayBeforeFirstRequest { get; set; }

	/// <summary>
	/// Лимит таймаутов.
	/// </summary>
	[XmlAttribute("timeoutsCountLimit")]
	public int TimeoutsCountLimit { get; set; }

	/// <summary>
	/// Период отправки keep-alive (мс).
	/// </summary>
	[XmlAttribute("keepAlivePeriodMs")]
	public int KeepAlivePeriodMs { get; set; }

	/// <summary>
	/// Таймаут ответа (мс).
	/// </summary>
	[XmlAttribute("responseTimeoutMs")]
	public int ResponseTimeoutMs { get; set; }
}
