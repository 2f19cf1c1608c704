/*
 * Turns each kind of configuration change into one ConfigurationChanged event and fills in only
 * the fields that kind uses. Each method builds new event data and invokes the handlers
 * synchronously on the caller's thread. With no subscribers, the null-conditional call does
 * nothing.
 */
using System;

namespace Lanlafen.DORSANEX.Common;

public class ConfigurationChangedNotifier : IConfigurationChangedNotifier
{
    public event EventHandler<ConfigurationChangedEventArgs> ConfigurationChanged;

    public void InvalidateConfigurationGlobalChange() =>
        ConfigurationChanged?.Invoke(
            this,
            new ConfigurationChangedEventArgs(ConfigurationChangedType.GlobalChange)
        );

    /// <summary>
    /// A removal carries the working directory rather than a driver id, so DriverId arrives as
    /// Guid.Empty.
    /// </summary>
    public void InvalidateConfigurationDriverRemove(string workingDir) =>
        ConfigurationChanged?.Invoke(
            this,
            new ConfigurationChangedEventArgs(ConfigurationChangedType.DriverRemove, Guid.Empty, workingDir)
        );

    public void InvalidateConfigurationDriverAdd(Guid driverId) =>
        ConfigurationChanged?.Invoke(
            this,
            new ConfigurationChangedEventArgs(ConfigurationChangedType.DriverAdd, driverId, string.Empty)
        );

    public void InvalidateConfigurationDriverChange(Guid driverId) =>
        ConfigurationChanged?.Invoke(
            this,
            new ConfigurationChangedEventArgs(ConfigurationChangedType.DriverChange, driverId, string.Empty)
        );

    public void InvalidateConfigurationDriverEnabledSettingsChange(Guid driverId) =>
        ConfigurationChanged?.Invoke(
            this,
            new ConfigurationChangedEventArgs(ConfigurationChangedType.DriverEnable, driverId, string.Empty)
        );

    /// <summary>
    /// Maps the flag to a saving state for the given driver: true raises StartSaving and false
    /// raises StopSaving.
    /// </summary>
    public void EnableForDriver(Guid driverId, bool enable) =>
        ConfigurationChanged?.Invoke(
            this,
            new ConfigurationChangedEventArgs(enable ? ConfigurationChangedType.StartSaving : ConfigurationChangedType.StopSaving, driverId, string.Empty)
        );
}
