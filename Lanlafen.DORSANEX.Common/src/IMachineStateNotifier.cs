using System;

namespace Lanlafen.DORSANEX.Common;

/// <summary>
/// Callback to be used for notification about the machine state.
/// For example, when a driver or it's future components
/// discover that somebody has disconnected the device,
/// they can clainm that device is down. And when connection
/// is restored or when the soft reconnect routine returns success
/// for this devices, it can notify that it is up.
/// </summary>
public interface IMachineStateNotifier
{
    /// <summary>
    /// Raised when a driver reports its machine as down or up.
    /// </summary>
    event EventHandler<MachineState> MachineStateHasChanged;

    /// <summary>
    /// Keyed by driver Guid, so each driver reports only its own machine.
    /// </summary>
    void NotifyAboutMachineIsDown(Guid driverId);
    void NotifyAboutMachineIsUp(Guid driverId);
}
