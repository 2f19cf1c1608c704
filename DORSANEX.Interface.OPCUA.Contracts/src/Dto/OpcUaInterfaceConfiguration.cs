/*
 * Holds the OPC UA interface settings: port and security policies are set only through the
 * constructors, while the certificate options are init-only.
 */
namespace DORSANEX.Interface.OPCUA.Contracts.Dto;

using Lanlafen.DORSANEX.Contracts;

public class OpcUaInterfaceConfiguration
{
    public const ushort DEFAULT_PORT = 4840;

    public ushort Port { get; private set; } = DEFAULT_PORT;

    public SecurityPolicy[] SecurityPolicies { get; private set; } = [];

    /// <summary>
    /// Keeps the defaults, port 4840 and an empty policy array; it is usable only inside the class
    /// or through reflection.
    /// </summary>
    private OpcUaInterfaceConfiguration() { }

    public OpcUaInterfaceConfiguration(ushort port, SecurityPolicy[] securityPolicies)
    {
        // Rejects null, but an empty array is accepted and stored as given.
        ArgumentNullException.ThrowIfNull(securityPolicies);

        Port = port;
        SecurityPolicies = securityPolicies;
    }

    public bool AutoAcceptUntrustedCertificates { get; init; }

    public bool UseSelfSignedCertificate { get; init; }

    public CertificateInfo? CertificateInfo { get; init; }
}
