namespace Lanlafen.DORSANEX.Setup.MBALibrary
{
  /// <summary>
  /// Eight members numbered 0 to 7; the first seven share names with the PackageId constants.
  /// </summary>
  public enum PackageType
  {
    Host,
    Server,
    Vnc,
    Audit,
    Kpi,
    Messenger,
    ToolManagement,
    Installation
  }

}
