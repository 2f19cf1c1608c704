/*
 * Holds a fixed table of the six machine state types, each paired with an index from 0 to 5 and a
 * MachineStateEventModel. The table is built once in the constructor and never changed, so Get and
 * GetIndex are plain lookups. GetIndexed returns the dictionary's live value collection, not a
 * copy.
 */
using System;
using System.Collections.Generic;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class MachineStateDataService 
{
    private readonly Dictionary<MachineStateType, (int, MachineStateEventModel)> machineStateEventsIndexes;

    public IEnumerable<(int, MachineStateEventModel)> GetIndexed()
    {
        return machineStateEventsIndexes.Values;
    }

    /// <summary>
    /// Throws KeyNotFoundException for a state type not in the table.
    /// </summary>
    public MachineStateEventModel Get(MachineStateType stateType)
    {
        return machineStateEventsIndexes[stateType].Item2;
    }

    public int GetIndex(MachineStateType stateType)
    {
        return machineStateEventsIndexes[stateType].Item1;
    }

    public MachineStateDataService()
    {
        // Every model starts with zero id and number, two fresh random Guids,
        // DateTimeOffset.MinValue as its start and no end date; the Guids differ between service
        // instances. Indexes follow the order written here: SwitchedOn is 0 and Undefined is 5.
        machineStateEventsIndexes = new()
        {
            { 
                MachineStateType.SwitchedOn,
                (0, new MachineStateEventModel(0, Guid.NewGuid(), Guid.NewGuid(), 0, DateTimeOffset.MinValue, null, MachineStateType.SwitchedOn))
            },
            {
                MachineStateType.EmergencyStop,
                (1, new MachineStateEventModel(0, Guid.NewGuid(), Guid.NewGuid(), 0, DateTimeOffset.MinValue, null, MachineStateType.EmergencyStop))
            },
            {
                MachineStateType.Adjustment,
                (2, new MachineStateEventModel(0, Guid.NewGuid(), Guid.NewGuid(), 0, DateTimeOffset.MinValue, null, MachineStateType.Adjustment))
            },
            {
                MachineStateType.Production,
                (3, new MachineStateEventModel(0, Guid.NewGuid(), Guid.NewGuid(), 0,DateTimeOffset.MinValue, null, MachineStateType.Production))
            },
            {
                MachineStateType.SwitchedOff,
                (4, new MachineStateEventModel(0, Guid.NewGuid(), Guid.NewGuid(), 0, DateTimeOffset.MinValue, null,  MachineStateType.SwitchedOff))
            },
            {
                MachineStateType.Undefined,
                (5, new MachineStateEventModel(0, Guid.NewGuid(), Guid.NewGuid(), 0, DateTimeOffset.MinValue, null, MachineStateType.Undefined))
            },
        };
    }
}
