using System;

namespace Lanlafen.Licensing
{
  /// <summary>
  /// Kind of license. 
  /// </summary>
  [Serializable]
  public enum LicenseType
  {
    /// <summary>
    /// Underlying values follow declaration order; reordering or inserting changes each name's
    /// number.
    /// </summary>
    Trial,
    Basic,
    Standard,
    Professional,
    Ultimate,
    Hardware,
  }
}
