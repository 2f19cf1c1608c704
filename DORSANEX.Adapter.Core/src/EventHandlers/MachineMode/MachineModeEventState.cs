/*
 * Holds the mode record currently open for each driver and channel pair. The constructor stores
 * the given dictionary itself rather than a copy, so whoever built it shares the same mutable map.
 */
using System;
using System.Collections.Generic;
using DORSANEX.Core.Pipeline.Messages;
using System.Collections.Immutable;
using Lanlafen.DORSANEX.EventManager;
using DORSANEX.Adapter.Dto;
using DORSANEX.Core.Repository.Commands;
using DORSANEX.Core.Repository;

namespace DORSANEX.Adapter.Core.EventHandlers.MachineMode
{
    public class MachineModeEventState
    {
        public Dictionary<(Guid driverId, int channel), MachineModeRecordDto> CurrentModes { get; }

        public MachineModeEventState(Dictionary<(Guid driverId, int channel), MachineModeRecordDto> modes)
        {
            CurrentModes = modes;
        }
    }
}
