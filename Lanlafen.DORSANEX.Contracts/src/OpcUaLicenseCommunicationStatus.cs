namespace Lanlafen.DORSANEX.Contracts;

/// <summary>
/// Expresses the status of the last license communication request.
/// </summary> 
public enum OpcUaLicenseCommunicationStatus
{
  /// <summary>
  /// No error occured.
  /// </summary>
  NoError,

  /// <summary>
  /// The driver was not found in the driver manager. 
  /// </summary>
  DriverNotFound,

  /// <summary>
  /// The driver doesn't seem to be a OPC UA one.
  /// </summary>
  NotOpcUaDriver,

  /// <summary>
  /// Passed license data was empty, should not be.
  /// </summary>
  EmptyLicenseDataPassed,

  /// <summary>
  /// License control node was not found, should exist.
  /// </summary>
  LicenseControlNodeMissing,

  /// <summary>
  /// License upgrade node was not found, should exist.
  /// </summary>
  LicenseUpgradeNodeMissing,

  /// <summary>
  /// Invoke license upgrade request failure.
  /// </summary>
  InvokeLicenseUpgradeFailure,

  /// <summary>
  /// Expected namespaces missing, will not run properly since the adapter doesn't speak the same language.
  /// </summary>
  NamespacesMissing,

  /// <summary>
  /// When dealing with an arbitrary OPC UA server, we'll be facing this status.
  /// </summary>
  DorsanexLicensingNotSupported,

  /// <summary>
  /// OPC UA client internal call failed to send something, something went wrong.
  /// </summary>
  OpcUaClientCallFailed,

  /// <summary>
  /// The runtime license node was not found.
  /// </summary> 
  RuntimeNodeNotFound,

  /// <summary>
  /// The required node type is unexpectedly different from the actual one in the adapter.
  /// </summary>
  RuntimeNodeTypeUnexpected,

  /// <summary>
  /// The license key node was not found.
  /// </summary>
  LicenseKeyNodeNotFound,

  /// <summary>
  /// The license key node type is unexpectedly different from the actual one in the adapter.
  /// </summary> 
  LicenseKeNodeTypeUnexpected,

  /// <summary>
  /// The data node's property type is unexpectedly different from the actual one in the adapter.
  /// </summary> 
  PropertyTypeUnexpected,

  /// <summary>
  /// The property with the provided name was not found.
  /// </summary>
  PropertyNotFound
}
