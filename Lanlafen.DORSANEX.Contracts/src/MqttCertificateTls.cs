using System;

namespace Lanlafen.DORSANEX.Contracts
{
  /// <summary>
  /// Represents TLS authentication via means of under the hood X509 certificate usage for MQTT.
  /// </summary>
  public class MqttCertificateTls : MqttTls
  {
    /// <summary>
    /// Certificate subject name for interface identification.
    /// </summary>
    public CertificateInfo Certificate { get; }

    /// <summary>
    /// Accept untrusted (invalid or unverified) certificates. Default = false
    /// </summary>
    public bool AcceptUntrustedCertificates { get; init; }

    /// <summary>
    /// Enable/Disable certificate validation check against revocation lists. Default = true
    /// </summary>
    public bool ValidateRevocationStatus { get; init; } = true;

    /// <summary>
    /// The certificate is required, so an instance can never exist without one. The two switches
    /// keep their defaults unless set at creation: untrusted certificates are rejected, and
    /// revocation is checked.
    /// </summary>
    public MqttCertificateTls(CertificateInfo certificate)
    {
      ArgumentNullException.ThrowIfNull(certificate);

      Certificate = certificate;
    }
  }
}
