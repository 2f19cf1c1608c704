namespace Lanlafen.Aldelin.Host.DORSANEX;

using global::Lanlafen.DORSANEX.Contracts;
using System.Collections.Concurrent;
using Lanlafen.Aldelin.Host.Base;

/// <summary>
/// CollectorSettings information cache by driver identifier.
/// </summary>
public class SignalDeviceInfoCache : ISignalDeviceInfoCache
{
    /// <summary>
    /// The concurrent dictionary allows events to be checked while entries are added or removed
    /// from other threads.
    /// </summary>
    private readonly ConcurrentDictionary<Guid, SignalDeviceInfoCollection> signalDeviceInfoByDriverIdentifier = new ();

    /// <summary>
    /// Add or update <see cref="SignalDeviceInfoCollection"/> value from <paramref name="workCenter"/>.
    /// </summary>
    /// <param name="workCenter">Work center.</param>
    public void Add(Equipment workCenter)
    {
        // Work centers without a driver identifier are not cached, because events are looked up by
        // that identifier.
        if (workCenter.DriverIdentifier != Guid.Empty)
        {
            // Replaces any existing entry for the driver with a freshly built collection rather
            // than merging into it.
            this.signalDeviceInfoByDriverIdentifier[workCenter.DriverIdentifier] = SignalHelperService.GetSignalDeviceInfo(workCenter);
        }
    }

    /// <summary>
    /// Removes value from cache with the specified work center's driver identifier.
    /// </summary>
    /// <param name="driverIdentifier">Driver identifier.</param>
    public void Remove(Guid driverIdentifier)
    {
        // Removing an absent identifier is a no-op.
        this.signalDeviceInfoByDriverIdentifier.TryRemove(driverIdentifier, out var _);
    }

    /// <summary>
    /// Returns value from cache by work center's driver identifier.
    /// If work center's driver identifier isn't present then returns <see langword="null"/>.
    /// </summary>
    public SignalDeviceInfoCollection? GetValueOrDefault(Guid driverIdentifier)
    {
        return this.signalDeviceInfoByDriverIdentifier.GetValueOrDefault(driverIdentifier);
    }
}
