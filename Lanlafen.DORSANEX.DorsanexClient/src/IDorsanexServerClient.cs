namespace Lanlafen.DORSANEX.DorsanexClient
{
  /// <summary>
  /// Marks a client contract of a service on the monitoring server, such as an external interface
  /// client. The channel manager hands such clients out by type; each is reached only through its own
  /// interface, so this one declares no members.
  /// </summary>
  public interface IDorsanexServerClient
  {
  }
}
