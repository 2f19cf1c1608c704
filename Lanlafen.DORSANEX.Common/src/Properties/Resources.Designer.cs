namespace Lanlafen.DORSANEX.Common.Properties
{
  using System.Globalization;
  using System.Resources;

  /// <summary>
  /// Strongly typed access to the library's messages in Resources.resx.
  /// </summary>
  internal class Resources
  {
    private static ResourceManager resourceMan;

    internal static ResourceManager ResourceManager =>
      resourceMan ??= new ResourceManager("Lanlafen.DORSANEX.Common.Properties.Resources", typeof(Resources).Assembly);

    internal static CultureInfo Culture { get; set; }

    /// <summary>
    /// Driver type {0} is not supported.
    /// </summary>
    internal static string DriverType0IsNotSupported => ResourceManager.GetString("DriverType0IsNotSupported", Culture);

    /// <summary>
    /// Exceeded max recursive calls.
    /// </summary>
    internal static string ExceededMaxRecursiveCalls => ResourceManager.GetString("ExceededMaxRecursiveCalls", Culture);
  }
}
