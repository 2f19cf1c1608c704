using System.Xml.Serialization;

namespace Lanlafen.DORSANEX.Contracts;

/// <summary>
/// Расширение драйвера OPERATE для устройства.
/// </summary>
[XmlType("operate")]
public class XmlOperateDriverExtenson
{
	/// <summary>
	/// Логин для авторизации.
	/// </summary>
	[XmlAttribute("login")]
	public string Login { get; set; }

	/// <summary>
	/// Пароль для авторизации.
	/// </summary>
	[XmlAttribute("password")]
	public string Password { get; set; }
}
