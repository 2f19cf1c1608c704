using System.Xml.Serialization;

namespace Lanlafen.DORSANEX.Contracts;

/// <summary>
/// Конфигурация идентификации пользователя на OPC-UA устройстве.
/// </summary>
[XmlType("opcUaUserNameIdentity")]
public class XmlUserNameIdentity
{
	/// <summary>
	/// Идентификатор политики безопасности для идентификации пользователя.
	/// </summary>
	[XmlElement("PolicyId")]
	public string PolicyId { get; set; }

	/// <summary>
	/// Имя пользователя.
	/// </summary>
	[XmlElement("UserName")]
	public string UserName { get; set; }

	/// <summary>
	/// Пароль пользователя.
	/// </summary>
	[XmlElement("Password")]
	public string Password { get; set; }
}
