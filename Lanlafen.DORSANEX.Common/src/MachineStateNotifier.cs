/*
 * Raises MachineStateHasChanged with the driver id and IsDown set to true or false; with no
 * subscribers, nothing happens.
 */
using System;

namespace Lanlafen.DORSANEX.Common;

public class MachineStateNotifier : IMachineStateNotifier
{

    public event EventHandler<MachineState> MachineStateHasChanged;

    public void NotifyAboutMachineIsDown(Guid driverId) => 
        MachineStateHasChanged?.Invoke(this, new MachineState(driverId, true));

    public void NotifyAboutMachineIsUp(Guid driverId) => 
        MachineStateHasChanged?.Invoke(this,new MachineState(driverId, false));
}
