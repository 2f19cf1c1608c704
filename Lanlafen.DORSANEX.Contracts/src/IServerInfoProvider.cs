namespace Lanlafen.DORSANEX.Contracts;

/// <summary>
/// Describes the callback service that provides <see cref="ServerInfo"/>
/// for <see cref="IListenerDescription"/>.
/// </summary>
public interface IServerInfoProvider
{
  /// <summary>
  /// Gets current server information along with all active drivers and their status.
  /// </summary>
  /// <returns>Current server information.</returns>
  ServerInfo GetServerInfo();
}
