/*
 * XML shape of an MQTT connection, holding an optional tcp child element.
 */
using System.Xml.Serialization;

namespace Lanlafen.DORSANEX.Contracts
{
  [XmlType("mqttConnection")]
  public class XmlMqttConnection
  {
    [XmlElement("tcp")]
    public XmlMqttTcpConnection Tcp { get; set; }
  }
}
