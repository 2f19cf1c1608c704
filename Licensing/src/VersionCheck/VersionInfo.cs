using System;
using App.Bootstrap;
using Core;

namespace VersionCheck
{
  /// <summary>
  /// This <see langword="class"/> provides information about a version
  /// and the moment it was checked.
  /// </summary>
  public class VersionInfo : LicenseBase
  {
    /// <summary>
    /// Neither field is assigned outside this class; the constructor sets both through the private
    /// setters.
    /// </summary>
    private string version;
    private DateTime checkedAt;

    /// <summary>
    /// Initializes a new instance of the <see cref="VersionInfo"/> class for a licence and hardware id.
    /// </summary>
    public VersionInfo(string license, DateTime checkedAt, string version, string hardwareId)
      : base(license, hardwareId)
    {
      Reset();
      SetCheckedAt(checkedAt);
      Version = version;
    }

    /// <summary>
    /// Gets the version.
    /// </summary>
    public string Version {
      get {return version;}
      private set {version = value;}
    }

    /// <summary>
    /// Gets the moment the version was checked.
    /// </summary>
    public DateTime GetCheckedAt()
    {
      return checkedAt;
    }

    /// <summary>
    /// Private, so callers can read the checked moment only through GetCheckedAt.
    /// </summary>
    private void SetCheckedAt(DateTime value)
    {
      checkedAt = value;
    }

    internal static bool IsSupported()
    {
      return true;
    }

    internal static bool IsUnsupported()
    {
      return false;
    }

    internal static void Reset()
    {
      Bootstrapper.EmptyHook();
    }
  }
}
