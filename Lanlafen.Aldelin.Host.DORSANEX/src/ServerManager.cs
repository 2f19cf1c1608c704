/*
 * Keeps an in-memory registry of servers and polls each one for availability. Each server gets a
 * gRPC channel manager that is created on first use. Start loads every Server row into the
 * registry and then launches a background loop. Every five seconds the loop asks each server for
 * its info over REST and records Online or Offline through the status service. When a server's
 * state changes, the loop flips its Available flag, raises ServerActivated or ServerDeactivated
 * and, on activation, installs the license. Add, Update and Remove edit the registry and dispose
 * any channel manager they replace; Stop cancels the loop and empties it.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

using System.Collections.Concurrent;
using System.Linq;
using AutoMapper;
using global::DORSANEX.Core.Services;
using Microsoft.Extensions.Logging;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.DorsanexClient;
using Lanlafen.DORSANEX.EventManager;
using Lanlafen.DORSANEX.LicenseManagement;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Security;

/// <inheritdoc />
public class ServerManager : IServerManager, IServerDataResolver, IDorsanexChannelManagerResolver
{
    /// <summary>
    /// Keyed by server id and concurrent because the polling task enumerates it while Add, Update,
    /// Remove and Stop change it from other threads.
    /// </summary>
    private readonly ConcurrentDictionary<long, ServerInformation> servers = new ();

    private readonly CancellationTokenSource cts = new ();

    /// <summary>
    /// The delay starts after a cycle ends, so the real interval is the cycle's duration plus five
    /// seconds.
    /// </summary>
    private readonly TimeSpan CHECK_SERVERS_AVAILABILITY_PERIOD = TimeSpan.FromSeconds(5);

    private readonly IDorsanexServerSettingsRestClient dorsanexServerSettingsRestClient;
    private readonly IServerStatusService serverStatusService;
    private readonly ISystemSessionExecutor systemSessionExecutor;
    private readonly IDateTimeOffsetProvider dateTimeOffsetProvider;
    private readonly ILicenseManager licenseManager;
    private readonly IDorsanexChannelManagerFactory channelManagerFactory;
    private readonly ILogger<ServerManager> logger;

    /// <inheritdoc />
    public event Action? ServerActivated;

    /// <inheritdoc />
    public event Action? ServerDeactivated;

    /// <summary>
    /// Raised for the data of every server's channel manager, so a subscriber needs no server name.
    /// </summary>
    public event DorsanexChannelManagerBase.ClientSnapshotDataHandler? ClientSnapshotDataChanged;

    public event DorsanexChannelManagerBase.ClientStateDataHandler? ClientStateDataChanged;

    public event DorsanexChannelManagerBase.DetectEquipmentProgressDataHandler? DetectEquipmentProgressChanged;

    public ServerManager(
        IDorsanexServerSettingsRestClient dorsanexServerSettingsRestClient,
        IServerStatusService serverStatusService,
        ILogger<ServerManager> logger,
        ISystemSessionExecutor systemSessionExecutor,
        IDateTimeOffsetProvider dateTimeOffsetProvider,
        ILicenseManager licenseManager,
        IDorsanexChannelManagerFactory channelManagerFactory)
    {
        this.dorsanexServerSettingsRestClient = dorsanexServerSettingsRestClient;
        this.serverStatusService = serverStatusService;
        this.logger = logger;
        this.systemSessionExecutor = systemSessionExecutor;
        this.dateTimeOffsetProvider = dateTimeOffsetProvider;
        this.licenseManager = licenseManager;
        this.channelManagerFactory = channelManagerFactory;
    }

    /// <summary>
    /// The task is not awaited or stored; the loop checks the token, runs one cycle and then waits.
    /// </summary>
    private void StartCheckServersActivityTask() => Task.Run(async () =>
    {
        while (!cts.IsCancellationRequested)
        {
            RunCheckServersAvailabilityCycle();

            await Task.Delay(CHECK_SERVERS_AVAILABILITY_PERIOD, cts.Token);
        }

        logger.LogDebug("Stopped check server available task.");
    });

    /// <summary>
    /// Each server is checked inside its own try, so an exception for one server is logged and the
    /// rest are still checked in the same cycle.
    /// </summary>
    private void RunCheckServersAvailabilityCycle()
    {
        foreach (var server in servers.Values)
        {
            try
            {
                CheckServerAvailability(server);
            }
            catch (Exception e)
            {
                logger.LogError(e, "Error");
            }
        }
    }

    /// <summary>
    /// The status service is told the status on every cycle, not only on a change; events and the
    /// license install happen only on a transition. For example, with wasAvailable false and
    /// isAvailable true the server is marked available, ServerActivated is raised and the license
    /// is installed.
    /// </summary>
    private bool CheckServerAvailability(ServerInformation server)
    {
        var wasAvailable = server.Available;
        var isAvailable = IsServerAvailable(server);

        systemSessionExecutor.Execute(() =>
        {
            serverStatusService.SetServerStatus(server.Id, isAvailable ? ServerStatusType.Online : ServerStatusType.Offline, dateTimeOffsetProvider.Now);
        });

        if (isAvailable)
        {
            if (!wasAvailable)
            {
                // Available is set before the handlers run, so a handler that calls ServerIsActive
                // or GetAvailableServerIds already sees the server as available.
                server.Available = true;
                NotifyServerActivated();
                // Available starts false, so this also runs the first time a server answers after
                // Start, AddServer or UpdateServer.
                InstallLicense(server);
                logger.LogInformation($"Server {server.Name} ({server.Id}) activated.");
            }
        }
        else
        {
            logger.LogDebug($"Server {server.Name} ({server.Id}) is not active.");
            if (wasAvailable)
            {
                server.Available = false;
                NotifyServerDeactivated();
                logger.LogInformation($"Server {server.Name} ({server.Id}) deactivated.");
            }
        }

        return isAvailable;
    }

    /// <summary>
    /// A server counts as available when the info request completes without throwing; the response
    /// is discarded. Any exception, including one from loading the Server row, reports it as
    /// offline.
    /// </summary>
    private bool IsServerAvailable(ServerInformation server)
    {
        try
        {
            return ExecuteWithServer(server, entity =>
            {
                _ = dorsanexServerSettingsRestClient.GetServerInfoAsync(entity.ToDorsanexServerEndpoint()).GetAwaiter().GetResult();
                return true;
            });
        }
        catch
        {
            return false;
        }
    }

    /// <summary>
    /// Each handler is invoked separately through the invocation list, so one throwing handler is
    /// logged and the others still run.
    /// </summary>
    private void NotifyServerActivated()
    {
        if (ServerActivated is null)
        {
            return;
        }

        foreach (var entry in ServerActivated.GetInvocationList().Cast<Action>())
        {
            try
            {
                entry();
            }
            catch (Exception e)
            {
                logger.LogError(e, "Error notifying server activated");
            }
        }
    }

    private void NotifyServerDeactivated()
    {
        if (ServerDeactivated is null)
        {
            return;
        }

        foreach (var entry in ServerDeactivated.GetInvocationList().Cast<Action>())
        {
            try
            {
                entry();
            }
            catch (Exception e)
            {
                logger.LogError(e, "Error notifying server deactivated");
            }
        }
    }

    /// <summary>
    /// Loads the Server row by id inside a system session on every call, so REST endpoints come
    /// from the current database row, not from the Host and Port cached in ServerInformation.
    /// </summary>
    private T ExecuteWithServer<T>(ServerInformation server, Func<Server, T> action)
    {
        ArgumentNullException.ThrowIfNull(server);
        ArgumentNullException.ThrowIfNull(action);

        return systemSessionExecutor.Execute<T>(() => action(Query.Single<Server>(server.Id)));
    }

    /// <summary>
    /// The replacement entry starts with Available false and no channel manager, so the next cycle
    /// treats an updated server as newly activated and installs the license again.
    /// </summary>
    private void UpsertServer(long id, string name, string hostName, uint? port)
    {
        var serverInformation = new ServerInformation(id, name, hostName, port, CreateChannelManager);
        if (servers.TryGetValue(id, out var replaced))
        {
            // The old entry's manager is disposed only if it was ever created.
            replaced.ShutdownChannelManager();
        }

        servers[id] = serverInformation;
    }

    /// <summary>
    /// One gRPC channel manager per server, on the server's host and port, made on first use; it
    /// hands its data events on to this manager's events.
    /// </summary>
    private IDorsanexChannelManager CreateChannelManager(ServerInformation server)
    {
        // A null port is passed as 0.
        var channelManager = channelManagerFactory.Create(ChannelType.Grpc, server.Host, server.Port ?? 0);
        // Each forwarder passes the originating manager as the sender, which is how subscribers to
        // the shared events tell servers apart.
        channelManager.ClientSnapshotDataChanged += (manager, data) => ClientSnapshotDataChanged?.Invoke(manager, data);
        channelManager.ClientStateDataChanged += (manager, data) => ClientStateDataChanged?.Invoke(manager, data);
        channelManager.DetectEquipmentProgressChanged += (manager, response) => DetectEquipmentProgressChanged?.Invoke(manager, response);
        // Run is called before the manager is returned, so the first read of ChannelManager
        // already yields a running manager.
        channelManager.Run();
        return channelManager;
    }

    /// <summary>
    /// Errors are logged and swallowed, so a failed install does not undo the activation or stop
    /// the polling cycle.
    /// </summary>
    private void InstallLicense(ServerInformation server)
    {
        try
        {
            var license = this.licenseManager.GetLicenseFile();

            this.ExecuteWithServer(server, entity =>
            {
                dorsanexServerSettingsRestClient.InstallLicenseAsync(entity.ToDorsanexServerEndpoint(), license).GetAwaiter().GetResult();
                return 0;
            });
        }
        catch (Exception ex)
        {
            this.logger.LogError(ex, "Install license for Server {ServerName}", server.Name);
        }
    }

    /// <inheritdoc />
    public void AddServer(long id, string name, string hostName, uint? port) => UpsertServer(id, name, hostName, port);

    /// <inheritdoc />
    public void UpdateServer(long id, string name, string hostName, uint? port) => UpsertServer(id, name, hostName, port);

    /// <inheritdoc />
    public void RemoveServer(long id)
    {
        if (servers.TryRemove(id, out var server))
        {
            server.ShutdownChannelManager();
        }
    }

    /// <inheritdoc />
    public IDorsanexChannelManager? GetChannelManager(string serverName) =>
        servers.Values.SingleOrDefault(x => x.Name == serverName)?.ChannelManager;

    /// <inheritdoc />
    public IDorsanexChannelManager? GetChannelManager(long serverId) =>
        servers.TryGetValue(serverId, out var server) ? server.ChannelManager : null;

    /// <summary>
    /// The client of the given kind on the named server's channel manager.
    /// </summary>
    public TClient GetClient<TClient>(string serverName) where TClient : IDorsanexServerClient =>
        (GetChannelManager(serverName) ?? throw new DorsanexServerNotFound(serverName)).GetClient<TClient>();

    /// <inheritdoc />
    public IReadOnlyCollection<IDorsanexChannelManager> GetChannelManagersOfAvailableServers() =>
        servers.Values.Where(x => x.Available).Select(x => x.ChannelManager).ToArray();

    /// <inheritdoc />
    public bool ServerIsActive(long serverId) => servers.TryGetValue(serverId, out var server) && server.Available;

    /// <inheritdoc />
    public IReadOnlyCollection<long> GetServerIds() => servers.Keys.ToArray();

    /// <inheritdoc />
    public IReadOnlyCollection<long> GetAvailableServerIds() => servers.Values.Where(x => x.Available).Select(x => x.Id).ToArray();

    /// <inheritdoc />
    public IEnumerable<DriverWithServerModel> GetAllDrivers()
    {
        // One task per server queries the drivers in parallel, and WaitAll blocks the caller until
        // every query is done.
        var tasks = servers.Values
            .Select(server => Task.Run(() => QueryServerDrivers(server))).ToArray();

        Task.WaitAll(tasks);

        var result = new List<DriverWithServerModel>();

        foreach (var task in tasks)
        {
            // A server whose query failed contributes nothing, because QueryServerDrivers returns
            // an empty array for it. Item1 and Item2 are that server's name and id.
            result.AddRange(task.Result.Item3.Select(d => new DriverWithServerModel(task.Result.Item1, task.Result.Item2, d)));
        }

        return result;
    }

    /// <summary>
    /// Unlike GetAllAvailableDriverStates, this swallows every error so that one unreachable server
    /// does not fail GetAllDrivers.
    /// </summary>
    private (string, long, DriverDescription[]) QueryServerDrivers(ServerInformation server)
    {
        try
        {
            return this.ExecuteWithServer(server, entity =>
            {
                var drivers = dorsanexServerSettingsRestClient.GetDriversAsync(entity.ToDorsanexServerEndpoint()).GetAwaiter().GetResult();
                return (server.Name, server.Id, drivers);
            });
        }
        catch
        {
            return (server.Name, server.Id, Array.Empty<DriverDescription>());
        }
    }

    /// <inheritdoc />
    public void Start()
    {
        // All servers are registered before the polling task starts, so the first cycle already
        // covers them.
        foreach (var server in Query.All<Server>().ToArray())
        {
            UpsertServer(server.Id, server.Name, server.HostName, server.Port);
        }

        StartCheckServersActivityTask();
    }

    /// <inheritdoc />
    public void Stop()
    {
        // Cancelling stops the polling loop after its current cycle or delay.
        cts.Cancel();
        // Each server leaves the list as its channel manager shuts down, so a second Stop (the host
        // stopped again) shuts none down twice.
        foreach (var id in servers.Keys)
        {
            RemoveServer(id);
        }
    }

    /// <summary>
    /// Looks the server up by name whether or not it is available, and lets REST errors reach the
    /// caller. Drivers are fetched in one session and their states in a second one; each state's
    /// name takes the form Name (DeviceClass DeviceNumber), for example "Drive (Motor 2)".
    /// </summary>
    public DriverStateShortDescription[] GetAllAvailableDriverStates(string serverName, out DriverDescription[] allDrivers)
    {
        ArgumentException.ThrowIfNullOrWhiteSpace(serverName);

        var service = servers.Values.SingleOrDefault(x => x.Name == serverName) ??
                      throw new DorsanexServerNotFound(serverName);

        DriverDescription[] drivers = this.ExecuteWithServer(service, entity =>
        {
            return dorsanexServerSettingsRestClient.GetDriversAsync(entity.ToDorsanexServerEndpoint()).GetAwaiter().GetResult();
        });

        // The out parameter receives the full driver list, including drivers that have no states.
        allDrivers = drivers;

        return this.ExecuteWithServer(service, entity =>
        {
            return drivers.SelectMany(driver =>
                    dorsanexServerSettingsRestClient.GetDriverStatesAsync(entity.ToDorsanexServerEndpoint(), driver.Identifier).GetAwaiter().GetResult()
                    .Select(driverState => new DriverStateShortDescription
                    {
                        Identifier = driverState.Identifier,
                        Name = $"{driverState.Name} ({driverState.DeviceClass} {driverState.DeviceNumber})",
                        Driver = new DriverShortDescription(driver),
                    }))
                .ToArray();
        });
    }

    public long GetServerId(string serverName)
    {
        // Like the other name lookups, this throws if two registered servers share the name.
        var server = servers.Values.SingleOrDefault(x => x.Name == serverName);
        if (server is null)
        {
            throw new DorsanexServerNotFound(serverName);
        }

        return server.Id;
    }

    /// <summary>
    /// Holds one registered server: its id, name, host and port are fixed at creation, and its
    /// Available flag is changed only by the polling cycle.
    /// </summary>
    private class ServerInformation
    {
        private readonly Lazy<IDorsanexChannelManager> channelManager;

        public ServerInformation(long id, string name, string hostName, uint? port, Func<ServerInformation, IDorsanexChannelManager> createChannelManager)
        {
            (Id, Name, Host, Port) = (id, name, hostName, port);
            // The default Lazy mode runs the factory at most once even under concurrent reads, so
            // each entry gets a single channel manager.
            channelManager = new Lazy<IDorsanexChannelManager>(() => createChannelManager(this));
        }

        public long Id { get; }

        public string Name { get; }

        public string Host { get; }

        public uint? Port { get; }

        public bool Available { get; set; }

        public IDorsanexChannelManager ChannelManager => channelManager.Value;

        /// <summary>
        /// Checking IsValueCreated keeps shutdown from creating a manager only to dispose it.
        /// </summary>
        public void ShutdownChannelManager()
        {
            if (channelManager.IsValueCreated)
            {
                channelManager.Value.Dispose();
            }
        }
    }
}
