/*
 * Immutable record of whether the machine behind a driver id is down.
 */
using System;

namespace Lanlafen.DORSANEX.Common;

public class MachineState
{

    public MachineState(Guid driverId, bool isDown)
    {
        DriverId = driverId;
        IsDown = isDown;
    }
    
    public Guid DriverId { get; }
    public bool IsDown { get; }
}
