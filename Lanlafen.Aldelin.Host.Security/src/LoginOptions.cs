/*
 * Which sign-in methods are on; the properties are init-only, so they are set only while the
 * object is created.
 */
namespace Lanlafen.Aldelin.Host.Security
{
  public class LoginOptions
  {
    public bool FormsAuthEnabled { get; init; }
    public bool WindowsAuthEnabled { get; init; }
    public bool BarcodeAuthEnabled { get; init; }
  }
}
