using System;

namespace Lanlafen.DORSANEX.Common;

/// <summary>
/// Contract for raising configuration-change notifications. Each method reports one kind of driver
/// or global change, and subscribers receive it through ConfigurationChanged as
/// ConfigurationChangedEventArgs.
/// </summary>
public interface IConfigurationChangedNotifier
{
    void InvalidateConfigurationGlobalChange();

    void InvalidateConfigurationDriverRemove(string workingDir);

    void InvalidateConfigurationDriverAdd(Guid driverId);

    void InvalidateConfigurationDriverChange(Guid driverId);

    void InvalidateConfigurationDriverEnabledSettingsChange(Guid driverId);

    void EnableForDriver(Guid driverId, bool enable);

    event EventHandler<ConfigurationChangedEventArgs> ConfigurationChanged;
}
