/*
 * XML form of the MQTT interface settings, with scalar options as attributes and connection,
 * authentication and TLS as child elements. Unlike MqttInterfaceConfiguration, these properties
 * have no defaults or checks, so an absent protocolVersion leaves 0, which is not a defined
 * version.
 */
using System;
using System.Xml.Serialization;

namespace Lanlafen.DORSANEX.Contracts
{
  [XmlType("mqttInterface")]
  public class XmlMqttInterface
  {
    [XmlAttribute("clientId")]
    public string ClientId { get; set; }

    [XmlAttribute("topicPrefix")]
    public string TopicPrefix { get; set; }

    [XmlAttribute("enabled")]
    public bool Enabled { get; set; }

    [XmlAttribute("protocolVersion")]
    public MqttProtocolVersion ProtocolVersion { get; set; }

    [XmlAttribute("timeout")]
    public TimeSpan Timeout { get; set; }

    [XmlAttribute("maxPacketSize")]
    public uint MaxPacketSize { get; set; }

    [XmlAttribute("disablePacketFragmentation")]
    public bool DisablePacketFragmentation { get; set; }

    [XmlElement("connection")]
    public XmlMqttConnection Connection { get; set; }

    [XmlElement("authentication")]
    public XmlMqttAuthentication Authentication { get; set; }

    [XmlElement("tls")]
    public XmlMqttTls Tls { get; set; }

    /// <summary>
    /// Mapped as a child element rather than an attribute, unlike the other scalar settings.
    /// </summary>
    [XmlElement("qualityOfServiceLevel")]
    public MqttQualityOfServiceLevel QualityOfServiceLevel { get; set; }
  }
}
