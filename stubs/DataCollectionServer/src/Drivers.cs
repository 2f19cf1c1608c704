// Stands in for the data-collection server's drivers (Lanlafen.DORSANEX.Contracts's IDriverService and
// IDriverStateConfigurationService, as Lanlafen.DORSANEX.Grpc's DriverServiceGrpc and DriverStateConfigurationServiceGrpc
// call them, and the host's REST calls on api/Drivers and api/Settings): the configurations the host
// installs, their snapshots and driver states (those of the driver settings the host imports), kept in
// memory. No machine stands behind a driver: the events sent for it (see Events) are its machine's answers.
using System.Reflection;
using AutoMapper;
using Lanlafen.DORSANEX.Contracts;

namespace DataCollectionServer;

public class Drivers(IMapper mapper)
{
    private readonly object sync = new();
    private readonly Dictionary<Guid, DriverConfigurationInfo> configurations = new();
    private readonly Dictionary<Guid, List<DriverStateConfigurationInfo>> states = new();
    private readonly Dictionary<(Guid, string), string[]> variables = new();
    private readonly Dictionary<Guid, DateTime> answers = new();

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
    /// What the server knows of the driver without a machine: its name and type, and the devices its
    /// configured states are of (each once) under the root.
    /// </summary>
    public DriverInfo GetDriverInfo(Guid driverIdentifier)
    {
        var configuration = GetDriverConfiguration(driverIdentifier);
        var root = new DriverDevice { Name = configuration.Name };
        root.Children = GetDriverStates(driverIdentifier)
            .Where(s => (s.DeviceClass, s.DeviceNumber) != (root.Class, root.Identifier))
            .DistinctBy(s => (s.DeviceClass, s.DeviceNumber))
            .Select(s => new DriverDevice { Identifier = s.DeviceNumber, Name = $"{s.DeviceClass} {s.DeviceNumber}", Class = s.DeviceClass }).ToArray();
        return new DriverInfo { Identifier = configuration.Identifier, Name = configuration.Name, Type = configuration.Type, Root = root };
    }

    /// <summary>
    /// A status for each enabled driver: its machine is down until it has answered (an event sent for it).
    /// </summary>
    public DriverStatusInfo[] GetDriversStatus()
    {
        lock (sync)
            return configurations.Values.Where(c => c.Enabled).Select(c => new DriverStatusInfo
            {
                DriverIdentifier = c.Identifier, IsMachineDown = !answers.ContainsKey(c.Identifier),
                MachineGoodResponseTimeStamp = answers.GetValueOrDefault(c.Identifier),
            }).ToArray();
    }

    public void Answered(Guid driverIdentifier, DateTime at)
    {
        lock (sync)
            answers[driverIdentifier] = at;
    }

    /// <summary>
    /// Imported driver settings (Lanlafen.DORSANEX.Contracts's XmlDriverSettings) replace the driver's states with theirs: the
    /// driver states of the document and of its driver element.
    /// </summary>
    public void ImportDriverSettings(Guid driverIdentifier, string xmlDriverImport)
    {
        ArgumentException.ThrowIfNullOrWhiteSpace(xmlDriverImport);
        var settings = XmlDorsanexUtility<XmlDriverSettings>.CreateXmlContentFromString(xmlDriverImport);
        var imported = (settings.DriverStates ?? []).Concat(settings.Driver?.States ?? []).DistinctBy(s => s.Identifier)
            .Select(mapper.Map<DriverStateConfigurationInfo>).ToList();
        foreach (var state in imported)
        {
            state.DriverIdentifier = driverIdentifier;
            if (state.Identifier == Guid.Empty)
                state.Identifier = Guid.NewGuid();
        }
        lock (sync)
        {
            GetDriverConfiguration(driverIdentifier);
            states[driverIdentifier] = imported;
        }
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

    /// <summary>
    /// The values last written to each variable of the driver, by URL.
    /// </summary>
    public Dictionary<string, string[]> GetVariables(Guid driverIdentifier)
    {
        lock (sync)
            return variables.Where(v => v.Key.Item1 == driverIdentifier).ToDictionary(v => v.Key.Item2, v => v.Value);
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
