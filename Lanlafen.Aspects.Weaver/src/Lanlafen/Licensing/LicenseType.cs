namespace Lanlafen.Licensing
{
  /// <summary>
  /// License type.
  /// </summary>
  [System.Serializable]
  public enum LicenseType
  {
    /// <summary>
    /// Trial license.
    /// </summary>
    Trial=0,
    /// <summary>
    /// Basic license.
    /// </summary>
    Basic=1,
    /// <summary>
    /// Standard license.
    /// </summary>
    Standard=2,
    /// <summary>
    /// Professional license.
    /// </summary>
    Professional=3,
    /// <summary>
    /// Ultimate license.
    /// </summary>
    Ultimate=4,
    /// <summary>
    /// Community license.
    /// </summary>
    Community=5,
    /// <summary>
    /// Hardware license.
    /// </summary>
    Hardware=6,
  }
}
