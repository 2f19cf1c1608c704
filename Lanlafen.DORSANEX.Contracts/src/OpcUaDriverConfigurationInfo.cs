/*
 * Gathers the settings of one OPC UA driver instance: the endpoint, keep-alive, session,
 * reconnection and operation timings in milliseconds, a main channel, and the root device tree. It
 * also holds the user identity and polymorphic settings for program transform, download, upload
 * and device availability.
 */
using Newtonsoft.Json;
namespace Lanlafen.DORSANEX.Contracts;

public class OpcUaDriverConfigurationInfo : DriverConfigurationInfo
{
  public OpcUaEndpointDescriptor Endpoint { get; set; }

  public int KeepAliveIntervalMs { get; set; }

  public int KeepAliveToleranceDurationMs { get; set; }

  public int SessionTimeoutMs { get; set; }

  public int MaxReconnectionIntervalMs { get; set; }

  public int OperationTimeoutMs { get; set; }

  public int MainChannel { get; set; }

  public OpcUaDeviceInfo RootDeviceInfo { get; set; }

  public ProgramTransformConfigExtension ProgramTransformConfig { get; set; }

  public ProgramDownloadConfig ProgramDownloadConfig { get; set; }

  public ProgramUploadConfig ProgramUploadConfig { get; set; }

  public OpcUaUserIdentityConfig UserIdentityConfig { get; set; }

  public DeviceAvailabilityConfigExtension DeviceAvailabilityConfig { get; set; }
}
