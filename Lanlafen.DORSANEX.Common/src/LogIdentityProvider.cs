using System;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.DORSANEX.Common
{
  /// <summary>
  /// Provides logger identity the way <see cref="LogIdentityScope" /> expects,
  /// </summary>
  public class LogIdentityProvider
  {
    /// <summary>
    /// Default Dorsanex Server support.
    /// </summary>
    public static readonly string ServerIdentity = "DorsanexServer";
    /// <summary>
    /// Driver prefix.
    /// </summary>
    public static readonly string DriverPrefix = "Driver";
    /// <summary>
    /// Transport prefix.
    /// </summary>
    public static readonly string TransportPrefix = "Transport";

    /// <summary>
    /// Get driver log identity.
    /// </summary>
    public static string GetIdentity(DorsanexDriverType driverType, Guid driverIdentifier)
    {
      // Produces identities such as "Driver.{driverType}.{guid}". The enum prints by name.
      return $"{DriverPrefix}.{driverType}.{driverIdentifier}";
    }


    /// <summary>
    /// Get transport log identity.
    /// </summary>
    public static string GetIdentity(EventTransportType transportType, Guid transportrIdentifier)
    {
      return $"{TransportPrefix}.{transportType}.{transportrIdentifier}";
    }
  }
}
