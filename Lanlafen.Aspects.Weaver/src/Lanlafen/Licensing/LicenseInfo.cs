using System;

namespace Lanlafen.Licensing
{
  /// <summary>
  /// Licence installed for the plug-in, as LicenseManagement.LicenseHandler reads it: the licence key
  /// (or the trial when there is none) and the activation of this machine.
  /// </summary>
  public sealed class LicenseInfo
  {
    public string UserName { get; set; }

    public LicenseType LicenseType { get; set; }

    public DateTime ExpirationDate { get; set; }

    /// <summary>
    /// The licence key verified, or the trial period and the build have not expired.
    /// </summary>
    public bool ProductStatus { get; set; }

    public int TrialPeriod { get; set; }

    public int TrialDaysUsed { get; set; }

    public bool HasActivationCode { get; set; }

    public bool IsActivated { get; set; }

    /// <summary>
    /// One line for each check that failed.
    /// </summary>
    public string ErrorMessage { get; set; }

    /// <summary>
    /// A licence is valid while its key (or trial) holds and this machine is activated for it.
    /// </summary>
    public bool IsValid
    {
      get { return ProductStatus && IsActivated; }
    }

    /// <summary>
    /// The trial and Ultimate licences need no activation bound to the machine; every other type does.
    /// </summary>
    public bool IsActivationExempt()
    {
      return LicenseType == LicenseType.Trial || LicenseType == LicenseType.Ultimate;
    }
  }
}
