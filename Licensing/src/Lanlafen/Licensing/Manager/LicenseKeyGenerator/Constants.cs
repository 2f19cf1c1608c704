using System.Configuration;

namespace Lanlafen.Licensing.Manager.LicenseKeyGenerator
{
  /// <summary>
  /// Binding name and address of the licence validator service.
  /// </summary>
  internal static class Constants
  {
    public const string ValidatorServiceBinding = "ServiceSoap";

    /// <summary>
    /// Read from the LicenseServiceAddress setting (App.config); without it the service is not called.
    /// </summary>
    public static string ValidatorServiceAddress
    {
      get { return ConfigurationManager.AppSettings["LicenseServiceAddress"]; }
    }
  }
}
