using Lanlafen.DORSANEX.DorsanexClient;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Looks up channel managers by server name or id; both lookups return null when nothing matches.
/// </summary>
public interface IDorsanexChannelManagerResolver
{
    /// <summary>
    /// Получить <see cref="IDorsanexChannelManager"/> по имени сервера.
    /// </summary>
    /// <param name="serverName">Имя сервера.</param>
    IDorsanexChannelManager? GetChannelManager(string serverName);

    /// <summary>
    /// Получить <see cref="IDorsanexChannelManager"/> по идентификатору сервера.
    /// </summary>
    /// <param name="serverId">Идентификатор сервера.</param>
    IDorsanexChannelManager? GetChannelManager(long serverId);

    /// <summary>
    /// Returns managers only for servers counted as available, so the collection may be empty.
    /// </summary>
    IReadOnlyCollection<IDorsanexChannelManager> GetChannelManagersOfAvailableServers();
}
