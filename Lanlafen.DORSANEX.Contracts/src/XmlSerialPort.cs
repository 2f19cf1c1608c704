using System.Xml.Serialization;

namespace Lanlafen.DORSANEX.Contracts;

/// <summary>
/// Представляет параметры последовательного порта взаимодействия с адаптером.
/// </summary>
[XmlType("serialPort")]
public class XmlSerialPort
{
	/// <summary>
	/// COM-порт.
	/// </summary>
	[XmlAttribute("portName")]
	public string PortName { get; set; }

	/// <summary>
	/// Скорость обмена данными по последовательному интерфейсу.
	/// </summary>
	[XmlAttribute("baudRate")]
	public int BaudRate { get; set; }

	/// <summary>
	/// Вид контроля четности.
	/// </summary>
	[XmlAttribute("parity")]
	public string Parity { get; set; }

	/// <summary>
	/// Количество бит данных.
	/// </summary>
	[XmlAttribute("dataBits")]
	public int DataBits { get; set; }

	/// <summary>
	/// Количество стоп-бит.
	/// </summary>
	[XmlAttribute("stopBits")]
	public string StopBits { get; set; }

	/// <summary>
	/// Механизм управления обменом данных.
	/// </summary>
	[XmlAttribute("handshake")]
	public string Handshake { get; set; }

	/// <summary>
	/// Время ожидания получения данных.
	/// </summary>
	[XmlAttribute("readTimeout")]
	public int ReadTimeout { get; set; }

	/// <summary>
	/// Режим подключения.
	/// </summary>
	[XmlAttribute("connectionType")]
	public SerialConnectionType ConnectionType { get; set; }
}
