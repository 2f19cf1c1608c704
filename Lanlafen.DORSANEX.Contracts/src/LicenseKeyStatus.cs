namespace Lanlafen.DORSANEX.Contracts;

/// <summary>
/// Unknown is the default value 0. Only Ok denotes a usable key.
/// </summary>
public enum LicenseKeyStatus
{
  Unknown,

  Ok,

  /// <summary>
  /// There was failure while reading the license file.
  /// </summary>
  FileReadFailure,

  /// <summary>
  /// The license is invalid because it was edited by a third party or otherwise corrupted.
  /// </summary>
  InvalidSignature,

  /// <summary>
  /// The license is intended to be used for other DUA client type than used.
  /// </summary>
  InvalidDeviceType,

  /// <summary>
  /// The license is intended to be used for another machine/server or another instance of the system.
  /// </summary>
  InvalidInstance,

  /// <summary>
  /// Like InvalidInstance, this is a mismatch failure, not a read or signature failure.
  /// </summary>
  InvalidHid,

  /// <summary>
  /// The license is valid, but expired.
  /// </summary>
  Expired
}
