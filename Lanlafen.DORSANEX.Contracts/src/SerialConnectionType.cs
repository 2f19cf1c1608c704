namespace Lanlafen.DORSANEX.Contracts;

/// <summary>
/// Представляет тип соединения.
/// </summary>
public enum SerialConnectionType
{
	/// <summary>
	/// Последовательное подключение.
	/// </summary>
	Serial,

	/// <summary>
	/// Подключение по Ethernet.
	/// </summary>
	Ethernet,
}
