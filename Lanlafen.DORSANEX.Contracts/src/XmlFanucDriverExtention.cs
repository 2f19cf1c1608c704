using System.Xml.Serialization;

namespace Lanlafen.DORSANEX.Contracts;

/// <summary>
/// Расширение драйвера FANUC для устройства.
/// </summary>
[XmlType("fanucexperimental")]
public class XmlFanucDriverExtention
{
	/// <summary>
	/// Define FOCAS Timeout (Normal sequence that communicates with CNC).
	/// </summary>
	[XmlAttribute("timeout")]
	public int Timeout { get; set; }

	/// <summary>
	/// Define FOCAS Timeout to use when Program Load method is used.
	/// </summary>
	[XmlAttribute("programLoadTimeout")]
	public int ProgramLoadTimeout { get; set; }

	/// <summary>
	/// Таймаут паузы при DNC-передаче файла.
	/// </summary>
	[XmlAttribute("downloadRestTimeout")]
	public double DownloadRestTimeout { get; set; }

	/// <summary>
	/// Определяет размер буфера для отправки данных при DNC-передаче файла на устройство.
	/// </summary>
	[XmlAttribute("downloadBufferSize")]
	public int DownloadBufferSize { get; set; }

	/// <summary>
	/// Тип ЧПУ.
	/// </summary>
	[XmlAttribute("cnctype")]
	public string CncType { get; set; }

	/// <summary>
	/// Модель FANUC CNC.
	/// </summary>
	[XmlAttribute("model")]
	public string Model { get; set; }

	/// <summary>
	/// Тип станка FANUC CNC.
	/// </summary>
	[XmlAttribute("mtType")]
	public string MtType { get; set; }

	/// <summary>
	/// Специфичные настройки драйвера FANUC для Renishaw.
	/// </summary>
	[XmlElement("renishaw")]
	public XmlFanucRenishaw Renishaw { get; set; }
}
