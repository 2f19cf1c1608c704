using System.Xml.Serialization;

namespace Lanlafen.DORSANEX.Contracts;

/// <summary>
/// Расширение драйвера SSH для устройства.
/// </summary>
[XmlType("ssh")]
public class XmlSshDriverExtenson
{
	/// <summary>
	/// SSH порт.
	/// </summary>
	[XmlAttribute("port")]
	public int Port { get; set; }

	/// <summary>
	/// User для авторизации.
	/// </summary>
	/// <remarks>
	/// SSH User для авторизации при подключении по ssh.
	/// </remarks>
	[XmlAttribute("user")]
	public string User { get; set; }

	/// <summary>
	/// Пароль User для авторизации.
	/// </summary>
	[XmlAttribute("password")]
	public string Password { get; set; }
}
