namespace DORSANEX.VNC;

/// <summary>
/// Permissions of the service. Its pages and sockets demand none of their own: access to a screen
/// is granted by the host when it hands out the connection (api/vnc/connection).
/// </summary>
public static class Permissions
{
}
