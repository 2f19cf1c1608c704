using System.Xml.Serialization;

namespace Lanlafen.DORSANEX.Contracts;

/// <summary>
/// Представляет общие настройки драйвера.
/// </summary>
[XmlType("commonSettings")]
public class XmlCommonSettings
{
	/// <summary>
	/// Множитель для периода чтения данных.
	/// </summary>
	[XmlAttribute("readPeriodMultiplier")]
	public double ReadPeriodMultiplier { get; set; }

	/// <summary>
	/// Флаг разрешения снимков экрана.
	/// </summary>
	[XmlAttribute("allowScreenshot")]
	public bool AllowScreenshot { get; set; }

	/// <summary>
	/// Язык.
	/// </summary>
	[XmlAttribute("language")]
	public string Language { get; set; }

	/// <summary>
	/// Old activity flag of the driver, read from files written before it moved to the driver; absent means active.
	/// </summary>
	[XmlAttribute("isActive")]
	public bool ObsoletIsActive { get; set; } = true;
}
