using System.Xml.Serialization;

namespace Lanlafen.DORSANEX.Contracts;

/// <summary>
/// Расширение драйвера OKUMA для устройства.
/// </summary>
[XmlType("okuma")]
public class XmlOkumaDriverExtention
{
	/// <summary>
	/// Тип станка.
	/// </summary>
	[XmlAttribute("machineType")]
	public string MachineType { get; set; }
}
