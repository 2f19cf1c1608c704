/*
 * Keeps stored Server records and the ServerManager's registry in step for listing, adding,
 * updating and removing servers. Add and Update first reject an empty name and a name another
 * server already uses, and only then write the record. After the record is written, they pass the
 * same id, name, host and port to ServerManager. Reads go straight to Query and are turned into
 * ServerWithSettingsModel by Map.
 */
using Lanlafen.DORSANEX.EventManager;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class DorsanexServerService
{
    private readonly ServerManager serverManager;

    public ServerWithSettingsModel[] GetAll()
    {
        // Sorted by Name before mapping, so callers receive a list already in name order.
        return Query.All<Server>().OrderBy(server => server.Name).Select(Map).ToArray();
    }

    public ServerWithSettingsModel Get(long serverId)
    {
        return Map(GetServer(serverId));
    }

    public Server GetServer(long serverId)
    {
        return Query.Single<Server>(serverId);
    }

    private void Validate(string serverName)
    {
        // A null name and an empty name both end up as an ArgumentNullException, so callers see
        // one exception type for either case.
        if (string.IsNullOrEmpty(serverName))
        {
            throw new ArgumentNullException(nameof(serverName));
        }
    }

    private void EnsureNameIsUnique(long serverId, string serverName)
    {
        // Any server whose name matches and whose Id differs from serverId counts as a conflict.
        // This lets Update keep a server's own current name.
        if (Query.All<Server>().FirstOrDefault(x => x.Id != serverId && x.Name == serverName) is { })
        {
            throw new ArgumentException("Server name must be unique.", nameof(serverName));
        }
    }

    public Server Add(string serverName, string hostName, uint? port)
    {
        Validate(serverName);

        // Passes 0 as the id to exclude, so a new server is compared against existing servers by
        // name alone.
        EnsureNameIsUnique(0, serverName);

        var server = new Server(serverName, hostName, port);
        // The new record's Id is read here and handed to ServerManager, so both sides use the same
        // key.
        var serverId = server.Id;

        serverManager.AddServer(serverId, serverName, hostName, port);

        return server;
    }

    public Server Update(long id, string serverName, string hostName, uint? port)
    {
        Validate(serverName);

        EnsureNameIsUnique(id, serverName);

        var server = Query.Single<Server>(id);
        server.Name = serverName;
        server.HostName = hostName;
        server.Port = port;

        // Runs after the record's properties are set. A failure here leaves the record already
        // changed.
        serverManager.UpdateServer(id, serverName, hostName, port);

        return server;
    }

    public void RemoveServer(long serverId)
    {
        // The stored record is removed first and the manager entry second. If the lookup fails,
        // the manager is never called.
        Query.Single<Server>(serverId).Remove();
        serverManager.RemoveServer(serverId);
    }

    public ServerWithSettingsModel Map(Server server)
    {
        return new ServerWithSettingsModel
        {
            Id = server.Id,
            Name = server.Name,
            HostName = server.HostName,
            Port = server.Port,
            HasErrors = false,
            ServerErrors = string.Empty
        };
    }

    public DorsanexServerService(ServerManager serverManager)
    {
        this.serverManager = serverManager;
    }
}
