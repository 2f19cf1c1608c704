using System.ComponentModel;

namespace eO5Q8KuEvNYbfYW9lr
{
  /// <summary>
  /// The provider type named here is the one whose members compute hardware ids, validate codes and
  /// load licence bytes for LicenseManager2.
  /// </summary>
  [LicenseProvider(typeof (Licensing2.LicenseProviderTarget))]
  /// <exclude/>
  internal static class ProductInfo
  {
    public const string ProductName = "DataObjects.Net";
    public const string Company = "Lanlafen LLC";
    public const string Copyright = "© 2003-2013 Lanlafen LLC";
    public const string BuildDescription = "4.6.4, Net35-Release, 3e1493f7f98c:2013-09-30";
    public const string AssemblyVersion = "4.6.0.0";
    public const string FileVersion = "4.6.4.1531";
    public const string Configuration = "Net35-Release";
  }
}
