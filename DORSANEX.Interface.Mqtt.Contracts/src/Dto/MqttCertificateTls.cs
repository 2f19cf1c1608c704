using System.ComponentModel.DataAnnotations;

namespace DORSANEX.Interface.Mqtt.Contracts.Dto
{
    /// <summary>
    /// Use the X.509 certificate for authentication.
    /// </summary>
    public class MqttCertificateTls : MqttTls
    {
        /// <summary>
        /// Subject name of the certificate.
        /// </summary>
        [Required]
        public required string SubjectName { get; init; }

        /// <summary>
        /// <see langword="true"/> to disable certificate validation.
        /// <see langword="false"/> to enable.
        /// </summary>
        public bool AcceptUntrustedCertificates { get; init; }

        /// <summary>
        /// <see langword="true"/> to validate the certificate revocation list during authentication.
        /// <see langword="false"/> to accept revoked certificates.
        /// </summary>
        public bool ValidateRevocationStatus { get; init; } = true;
    }
}
