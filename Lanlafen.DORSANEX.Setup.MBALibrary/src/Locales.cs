using System.Globalization;

using BurnBootstrapperApplication = Microsoft.Tools.WindowsInstallerXml.Bootstrapper.BootstrapperApplication;
using BurnBalApi = Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace Lanlafen.DORSANEX.Setup.MBALibrary
{
  /// <summary>
  /// Supported locales.
  /// </summary>
  public static class Locales
  {
    /// <summary>
    /// Gets the supported locales.
    /// </summary>
    /// <value>The supported locales.</value>
    public static CultureInfoForComboBox[] SupportedLocales { get; } = new CultureInfoForComboBox[] {
            new CultureInfoForComboBox(CultureInfo.GetCultureInfo("en-US")),
            new CultureInfoForComboBox(CultureInfo.GetCultureInfo("ru-RU"))
        };
  }
}
