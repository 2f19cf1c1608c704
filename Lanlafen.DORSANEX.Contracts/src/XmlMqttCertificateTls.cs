/*
 * XML shape of MQTT certificate TLS settings, kept as attributes on an mqttCertificate element.
 */
using System.Xml.Serialization;

namespace Lanlafen.DORSANEX.Contracts
{
  [XmlType("mqttCertificate")]
  public class XmlMqttCertificateTls
  {
    [XmlAttribute("subjectName")]
    public string SubjectName { get; set; }

    [XmlAttribute("acceptUntrustedCertificates")]
    public bool AcceptUntrustedCertificates { get; set; }

    [XmlAttribute("validateRevocationStatus")]
    public bool ValidateRevocationStatus { get; set; }

    /// <summary>
    /// Valid only when a non-blank subject name is present; the two flags are not checked.
    /// </summary>
    public bool IsValid()
    {
      return !string.IsNullOrWhiteSpace(SubjectName);
    }
  }
}
