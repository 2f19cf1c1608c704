/*
 * Root of the externalInterfaces XML document, with optional OPC UA and MQTT interface elements.
 * It also holds the XML form of the OPC UA settings: the port, certificate subject and switches as
 * attributes, plus a list of active policies.
 */
using System;
using System.Xml.Serialization;

namespace Lanlafen.DORSANEX.Contracts
{
  [XmlRoot("externalInterfaces")]
  public class XmlExternalInterfaces
  {
    [XmlElement("opcUaInterface")]
    public XmlOpcUaInterface OpcUaInterface { get; set; }

    [XmlElement("mqttInterface")]
    public XmlMqttInterface MqttInterface { get; set; }
  }

  [XmlType("opcUaInterface")]
  public class XmlOpcUaInterface
  {
    [XmlAttribute("port")]
    public ushort Port { get; set; }

    /// <summary>
    /// Read from an activePolicies wrapper containing activePolicy items; if the wrapper is absent,
    /// the initializer leaves an empty array rather than null.
    /// </summary>
    [XmlArray("activePolicies")]
    [XmlArrayItem(typeof(XmlOpcUaSecurityPolicy), ElementName = "activePolicy")]
    public XmlOpcUaSecurityPolicy[] ActivePolicies { get; set; } = Array.Empty<XmlOpcUaSecurityPolicy>();

    [XmlAttribute("certificateSubject")]
    public string CertificateSubject { get; set; }

    [XmlAttribute("autoAcceptUntrustedCertificates")]
    public bool AutoAcceptUntrustedCertificates { get; set; }

    [XmlAttribute("useSelfSignedCertificate")]
    public bool UseSelfSignedCertificate { get; set; }

    [XmlAttribute("enabled")]
    public bool Enabled { get; set; }
  }
}
