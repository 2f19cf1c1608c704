using System;

namespace Lanlafen.Licensing
{
  /// <summary>
  /// Enumerates existing license types.
  /// </summary>
  [Serializable]
  public enum LicenseType
  {
    /// <summary>
    /// Trial license.
    /// </summary>
    Trial,

    /// <summary>
    /// Basic license.
    /// </summary>
    Basic,

    /// <summary>
    /// Standard license.
    /// </summary>
    Standard,

    /// <summary>
    /// Professional license.
    /// </summary>
    Professional,

    /// <summary>
    /// Ultimate license.
    /// </summary>
    Ultimate,

    /// <summary>
    /// Community license.
    /// </summary>
    Community,

    /// <summary>
    /// Hardware license.
    /// </summary>
    Hardware,

    /// <summary>
    /// OEM Ultimate license
    /// </summary>
    OemUltimate,
  }
}
