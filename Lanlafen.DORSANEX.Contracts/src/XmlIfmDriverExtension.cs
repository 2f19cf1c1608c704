using System.Xml.Serialization;

namespace Lanlafen.DORSANEX.Contracts;

/// <summary>
/// Расширение драйвера для IFM.
/// </summary>
[XmlType("ifm")]
public class XmlIfmDriverExtension
{
	/// <summary>
	/// Список ID датчиков IFM, которые используются.
	/// </summary>
	[XmlArray("sensors")]
	[XmlArrayItem(typeof(short), ElementName = "sensor")]
	public short[] Sensors { get; set; }
}
