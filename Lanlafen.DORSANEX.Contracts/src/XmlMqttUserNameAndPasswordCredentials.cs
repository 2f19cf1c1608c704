using System.Xml.Serialization;

namespace Lanlafen.DORSANEX.Contracts
{
  [XmlType("userNameAndPassword")]
  public class XmlMqttUserNameAndPasswordCredentials
  {
    /// <summary>
    /// The password is stored as a plain attribute value.
    /// </summary>
    [XmlAttribute("userName")]
    public string UserName { get; set; }

    [XmlAttribute("password")]
    public string Password { get; set; }

    /// <summary>
    /// Credentials are usable when a user name is given.
    /// </summary>
    public bool IsValid() => !string.IsNullOrWhiteSpace(UserName);
  }
}
