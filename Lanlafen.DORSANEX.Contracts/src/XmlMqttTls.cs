/*
 * XML shape of MQTT TLS settings, holding an optional certificate element.
 */
using System.Xml.Serialization;

namespace Lanlafen.DORSANEX.Contracts
{
  [XmlType("mqttTls")]
  public class XmlMqttTls
  {
    [XmlElement("certificate")]
    public XmlMqttCertificateTls Certificate { get; set; }
  }
}
