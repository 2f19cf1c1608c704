/*
 * Defines string constants whose values equal their own names, so callers can use these keys by
 * identifier rather than repeating the literal text.
 */
using System.Resources;
using System.Runtime.CompilerServices;
using Lanlafen.DORSANEX.Common;
namespace Lanlafen.DORSANEX.Web
{
  public class HomeControllerResources
  {
    /// <summary>
    /// Renaming a constant does not change its string value; both must be edited together to keep
    /// them matching.
    /// </summary>
    public const string SystemStatus_Running = "SystemStatus_Running";

    public const string NextRetryAfter0Seconds = "NextRetryAfter0Seconds";

    public const string Details = "Details";

    public const string Expand = "Expand";

    public const string CopyToClipboard = "CopyToClipboard";

    public const string SystemStatus_Starting = "SystemStatus_Starting";

    public const string SystemStatus_StartupError = "SystemStatus_StartupError";
  }
}
