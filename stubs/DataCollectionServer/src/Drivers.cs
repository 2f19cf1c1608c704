// Stands in for the data-collection server's drivers (022's IDriverService and
// IDriverStateConfigurationService, as 047's DriverServiceGrpc and DriverStateConfigurationServiceGrpc
// call them, and the host's REST calls on api/Drivers): the configurations the host installs, their
// snapshots and driver states, kept in memory. No machine stands behind a driver.
using System.Reflection;
using Lanlafen.DORSANEX.Contracts;

namespace DataCollectionServer;

public class Drivers
{
    private readonly object sync = new();
    private readonly Dictionary<Guid, DriverConfigurationInfo> configurations = new();
    private readonly Dictionary<Guid, List<DriverStateConfigurationInfo>> states = new();
    private readonly Dictionary<(Guid, string), string[]> variables = new();

    public DriverDescription[] GetDrivers()
    {
        lock (sync)
            return configurations.Values.Select(Describe).ToArray();
    }

    public DriverDescription GetDriverDescription(Guid driverIdentifier) => Describe(GetDriverConfiguration(driverIdentifier));

    public DriverConfigurationInfo GetDriverConfiguration(Guid driverIdentifier)
    {
        lock (sync)
            return configurations.TryGetValue(driverIdentifier, out var configuration)
                ? configuration
                : throw new KeyNotFoundException($"Driver {driverIdentifier} is not installed on this server.");
    }

    /// <summary>
    /// What the server knows of the driver without a machine: its name and type, and its configured
    /// states as the devices under the root.
    /// </summary>
    public DriverInfo GetDriverInfo(Guid driverIdentifier)
    {
        var configuration = GetDriverConfiguration(driverIdentifier);
        return new DriverInfo
        {
            Identifier = configuration.Identifier, Name = configuration.Name, Type = configuration.Type,
            Root = new DriverDevice
            {
                Name = configuration.Name,
                Children = GetDriverStates(driverIdentifier)
                    .Select(s => new DriverDevice { Identifier = s.DeviceNumber, Name = s.Name, Class = s.DeviceClass }).ToArray(),
            },
        };
    }

    public SnapshotConfigurationBaseInfo[] GetDriverSnapshotConfigurations(Guid driverIdentifier) =>
        GetDriverConfiguration(driverIdentifier).Snapshots ?? [];

    public SnapshotConfigurationBaseInfo GetDriverSnapshotConfiguration(Guid driverIdentifier, Guid snapshotIdentifier) =>
        GetDriverSnapshotConfigurations(driverIdentifier).FirstOrDefault(s => s.Identifier == snapshotIdentifier)
        ?? throw new KeyNotFoundException($"Driver {driverIdentifier} has no snapshot {snapshotIdentifier}.");

    /// <summary>
    /// A configuration without an identifier gets one; one with the identifier of an installed driver
    /// replaces it.
    /// </summary>
    public Task<Guid> InstallDriverAsync(DriverConfigurationInfo driverConfigurationInfo, CancellationToken cancellationToken)
    {
        ArgumentNullException.ThrowIfNull(driverConfigurationInfo);
        if (driverConfigurationInfo.Identifier == Guid.Empty)
            driverConfigurationInfo.Identifier = Guid.NewGuid();
        lock (sync)
        {
            configurations[driverConfigurationInfo.Identifier] = driverConfigurationInfo;
            states.TryAdd(driverConfigurationInfo.Identifier, []);
        }
        return Task.FromResult(driverConfigurationInfo.Identifier);
    }

    public void AddDriverSnapshot(Guid driverIdentifier, SnapshotConfigurationBaseInfo snapshotConfigurationInfo)
    {
        ArgumentNullException.ThrowIfNull(snapshotConfigurationInfo);
        if (snapshotConfigurationInfo.Identifier == Guid.Empty)
            snapshotConfigurationInfo.Identifier = Guid.NewGuid();
        lock (sync)
        {
            var configuration = GetDriverConfiguration(driverIdentifier);
            if (configuration.Snapshots?.Any(s => s.Identifier == snapshotConfigurationInfo.Identifier) == true)
                throw new InvalidOperationException($"Driver {driverIdentifier} already has snapshot {snapshotConfigurationInfo.Identifier}.");
            configuration.Snapshots = [.. configuration.Snapshots ?? [], snapshotConfigurationInfo];
        }
    }

    public void UpdateSnapshot(Guid driverIdentifier, SnapshotConfigurationBaseInfo snapshotConfigurationInfo)
    {
        ArgumentNullException.ThrowIfNull(snapshotConfigurationInfo);
        lock (sync)
        {
            var configuration = GetDriverConfiguration(driverIdentifier);
            GetDriverSnapshotConfiguration(driverIdentifier, snapshotConfigurationInfo.Identifier);
            configuration.Snapshots = configuration.Snapshots
                .Select(s => s.Identifier == snapshotConfigurationInfo.Identifier ? snapshotConfigurationInfo : s).ToArray();
        }
    }

    /// <summary>
    /// With no machine behind the driver, the values written are kept by the variable's URL.
    /// </summary>
    public Task WriteVariableByUrlAsync(Guid driverIdentifier, string url, string[] values, CancellationToken cancellationToken)
    {
        ArgumentException.ThrowIfNullOrEmpty(url);
        lock (sync)
        {
            GetDriverConfiguration(driverIdentifier);
            variables[(driverIdentifier, url)] = values ?? [];
        }
        return Task.CompletedTask;
    }

    public string[] GetVariable(Guid driverIdentifier, string url)
    {
        lock (sync)
            return variables.GetValueOrDefault((driverIdentifier, url));
    }

    public string GetDorsanexServerVersion() =>
        typeof(Drivers).Assembly.GetCustomAttribute<AssemblyInformationalVersionAttribute>()?.InformationalVersion ?? "0.0.0";

    public DriverStateConfigurationInfo[] GetDriverStates(Guid driverIdentifier)
    {
        lock (sync)
            return StatesOf(driverIdentifier).ToArray();
    }

    public DriverStateConfigurationInfo GetDriverState(Guid driverIdentifier, Guid driverStateIdentifier)
    {
        lock (sync)
            return StatesOf(driverIdentifier).FirstOrDefault(s => s.Identifier == driverStateIdentifier)
                ?? throw new KeyNotFoundException($"Driver {driverIdentifier} has no state {driverStateIdentifier}.");
    }

    public Guid AddDriverState(DriverStateConfigurationInfo driverStateConfigurationInfo)
    {
        ArgumentNullException.ThrowIfNull(driverStateConfigurationInfo);
        if (driverStateConfigurationInfo.Identifier == Guid.Empty)
            driverStateConfigurationInfo.Identifier = Guid.NewGuid();
        lock (sync)
        {
            var driverStates = StatesOf(driverStateConfigurationInfo.DriverIdentifier);
            driverStates.RemoveAll(s => s.Identifier == driverStateConfigurationInfo.Identifier);
            driverStates.Add(driverStateConfigurationInfo);
        }
        return driverStateConfigurationInfo.Identifier;
    }

    private List<DriverStateConfigurationInfo> StatesOf(Guid driverIdentifier) =>
        states.TryGetValue(driverIdentifier, out var driverStates)
            ? driverStates
            : throw new KeyNotFoundException($"Driver {driverIdentifier} is not installed on this server.");

    private static DriverDescription Describe(DriverConfigurationInfo configuration) => new()
    {
        Identifier = configuration.Identifier, Name = configuration.Name, Type = configuration.Type,
        IsEnabled = configuration.Enabled, IsValid = configuration.IsValid,
    };
}
