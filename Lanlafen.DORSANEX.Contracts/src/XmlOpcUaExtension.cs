using System.Xml.Serialization;

namespace Lanlafen.DORSANEX.Contracts;

/// <summary>
/// Расширение драйвера для устройства, работающего по протоколу OPC UA.
///</summary>
[XmlType("opcUa")]
public class XmlOpcUaExtension
{
	/// <summary>
	/// Источник адреса конечной точки OPC-UA.
	/// </summary>
	[XmlAttribute("endpointSourceUri")]
	public string EndpointSourceUri { get; set; }

	/// <summary>
	/// Имя конечной точки OPC UA.
	/// </summary>
	[XmlAttribute("name")]
	public string Name { get; set; }

	/// <summary>
	/// URI устройства OPC UA, к которому будет выполнено подключение.
	/// </summary>
	[XmlAttribute("uri")]
	public string Uri { get; set; }

	/// <summary>
	/// Режим безопасности для обмена данными OPC-UA.
	/// </summary>
	[XmlAttribute("securityMode")]
	public byte SecurityMode { get; set; }

	/// <summary>
	/// Идентификатор политики безопасности подключения OPC-UA.
	/// </summary>
	[XmlAttribute("securityPolicyId")]
	public string SecurityPolicyId { get; set; }

	/// <summary>
	/// Основной канал устройства.
	/// </summary>
	[XmlAttribute("mainChannel")]
	public int MainChannel { get; set; }

	/// <summary>
	/// Корневое устройство.
	/// </summary>
	[XmlElement("rootDevice")]
	public XmlOpcUaDevice RootDevice { get; set; }

	/// <summary>
	/// Периодичность запросов состояния сессии OPC UA (мс).
	/// </summary>
	[XmlElement("keepAliveIntervalMs")]
	public int KeepAliveIntervalMs { get; set; }

	/// <summary>
	/// Максимальная длительность между подтверждениями keep-alive (мс).
	/// </summary>
	[XmlElement("keepAliveToleranceDurationMs")]
	public int KeepAliveToleranceDurationMs { get; set; }

	/// <summary>
	/// Таймаут сессии OPC UA (мс).
	/// </summary>
	[XmlElement("sessionTimeoutMs")]
	public int SessionTimeoutMs { get; set; }

	/// <summary>
	/// Максимальная периодичность повторных попыток соединения с устройством после его потери.
	/// </summary>
	[XmlElement("maxReconnectionIntervalMs")]
	public int MaxReconnectionIntervalMs { get; set; }

	/// <summary>
	/// Таймаут выполнения операции (мс).
	/// </summary>
	[XmlElement("operationTimeoutMs")]
	public int OperationTimeoutMs { get; set; }

	/// <summary>
	/// Конфигурация загрузки программ с OPC-UA устройства.
	/// </summary>
	[XmlElement("programDownloadConfig")]
	public XmlProgramDownload ProgramDownloadConfig { get; set; }

	/// <summary>
	/// Настройки трансформации программ на устройстве.
	/// </summary>
	[XmlElement("programRenameConfig")]
	public XmlProgramTransformConfigExtension ProgramTransformConfig { get; set; }

	/// <summary>
	/// Конфигурация загрузки программ на OPC-UA устройство.
	/// </summary>
	[XmlElement("programUploadConfig")]
	public XmlProgramUpload ProgramUploadConfig { get; set; }

	/// <summary>
	/// Конфигурация идентификации пользователя на OPC-UA устройстве.
	/// </summary>
	[XmlElement("userIdentityConfig")]
	public XmlOpcUaUserIdentity UserIdentityConfig { get; set; }

	/// <summary>
	/// Конфигурация доступности устройства OPC-UA.
	/// </summary>
	[XmlElement("deviceAvailabilityConfig")]
	public XmlOpcUaDeviceAvailability DeviceAvailabilityConfig { get; set; }

	/// <summary>
	/// Subject Name сертификата OPC UA клиента.
	/// </summary>
	[XmlElement("certificateSubject", IsNullable = true)]
	public string CertificateSubject { get; set; }
}
