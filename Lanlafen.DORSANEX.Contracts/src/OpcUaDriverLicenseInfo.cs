/*
 * Reports the license state of the OPC UA driver: key status, license type, device type and
 * hardware id, issue and expiry times, platform and instance names, versions and architectures,
 * and a communication status. The string fields default to empty, so a new instance holds no null
 * text.
 */
using System;

namespace Lanlafen.DORSANEX.Contracts
{
  public class OpcUaDriverLicenseInfo
  {
    #region Properties

    public LicenseKeyStatus LicenseStatus { get; set; }

    public LicenseType LicenseType { get; set; }

    public string DeviceType { get; set; } = string.Empty;

    public DateTimeOffset Issued { get; set; }

    public DateTimeOffset ValidThrough { get; set; }

    public string DeviceHid { get; set; } = string.Empty;

    public string PlatformName { get; set; } = string.Empty;

    public string PlatformVersion { get; set; } = string.Empty;

    public SystemArchitecture PlatformArchitecture { get; set; }

    public string InstanceName { get; set; } = string.Empty;

    public string InstanceVersion { get; set; } = string.Empty;

    public SystemArchitecture InstanceArchitecture { get; set; }
    
    public OpcUaLicenseCommunicationStatus Status { get; set; }

    #endregion
  }
}
