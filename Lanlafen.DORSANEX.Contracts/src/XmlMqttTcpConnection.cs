/*
 * XML shape of an MQTT TCP endpoint, with host and port attributes.
 */
using System.Xml.Serialization;

namespace Lanlafen.DORSANEX.Contracts
{
  [XmlType("mqttTcpConnection")]
  public class XmlMqttTcpConnection
  {
    [XmlAttribute("host")]
    public string Host { get; set; }

    [XmlAttribute("port")]
    public ushort Port { get; set; }
  }
}
