/*
 * Holds the OPC UA interface settings: a port, a set of security policies and certificate options.
 * SecurityPolicy compares by value, so two policies with the same mode and name are equal and hash
 * alike.
 */
using System;

namespace Lanlafen.DORSANEX.Contracts
{
  public class OpcUaInterfaceConfiguration
  {
    public const ushort DEFAULT_PORT = 4840;

    public ushort Port { get; private set; } = DEFAULT_PORT;

    public SecurityPolicy[] SecurityPolicies { get; private set; } = Array.Empty<SecurityPolicy>();

    /// <summary>
    /// Leaves the defaults in place: port 4840 and an empty policy array.
    /// </summary>
    private OpcUaInterfaceConfiguration()
    {
    }

    public OpcUaInterfaceConfiguration(ushort port, SecurityPolicy[] securityPolicies)
    {
      // Only a null array is rejected; an empty array is accepted, and the port is not
      // range-checked, so 0 passes.
      ArgumentNullException.ThrowIfNull(securityPolicies);
      Port = port;
      SecurityPolicies = securityPolicies;
    }


    /// <summary>
    /// Gets or sets the auto accept untrusted certificates switch.
    /// </summary>
    public bool AutoAcceptUntrustedCertificates { get; init; }

    public bool UseSelfSignedCertificate { get; init; }

    public CertificateInfo CertificateInfo { get; init; }
  }

  public class SecurityPolicy
  {
    public string SecurityMode { get; }
    public string Name { get; }

    public SecurityPolicy(string securityMode, string name)
    {
      ArgumentException.ThrowIfNullOrWhiteSpace(securityMode);
      ArgumentException.ThrowIfNullOrWhiteSpace(name);

      SecurityMode = securityMode;
      Name = name;
    }

    public override int GetHashCode() => HashCode.Combine(SecurityMode, Name);

    /// <summary>
    /// Value equality on mode and name using ordinal string comparison, matching GetHashCode so
    /// policies behave consistently as dictionary keys or set members.
    /// </summary>
    public override bool Equals(object obj)
    {
      if (ReferenceEquals(this, obj))
        return true;

      if (obj is not SecurityPolicy cast)
        return false;

      return cast.SecurityMode == SecurityMode && cast.Name == Name;
    }
  }
}
