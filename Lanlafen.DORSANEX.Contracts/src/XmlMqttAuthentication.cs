/*
 * XML shape of MQTT authentication; only a user name and password element is mapped.
 */
using System.Xml.Serialization;

namespace Lanlafen.DORSANEX.Contracts
{
  [XmlType("mqttAuthentication")]
  public class XmlMqttAuthentication
  {
    [XmlElement("userNameAndPassword")]
    public XmlMqttUserNameAndPasswordCredentials UserNameAndPassword { get; set; }
  }
}
