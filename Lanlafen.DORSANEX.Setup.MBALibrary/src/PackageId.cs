/*
 * Holds seven package identifier strings as literals, so unlike the setting keys, a constant's
 * name and its value can change independently.
 */
namespace Lanlafen.DORSANEX.Setup.MBALibrary
{
  public static class PackageId
  {
    public const string Host = "DORSANEX.Host.Setup";
    public const string Server = "DORSANEX.Server.Setup";
    public const string Vnc = "DORSANEX.VNC.Setup";
    public const string Audit = "DORSANEX.Audit.Installer";
    public const string Kpi = "DORSANEX.Kpi.Setup";
    public const string Messenger = "DORSANEX.Messenger.Setup";
    public const string ToolManagement = "DORSANEX.ToolManagement.Setup";
  }
}
