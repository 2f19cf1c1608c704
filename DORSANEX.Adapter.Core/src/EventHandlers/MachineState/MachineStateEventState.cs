/*
 * Bundles the mutable collections the machine state handler reads and updates between events: open
 * equipment states by equipment id, open machine states by driver and channel, the last type per
 * channel for each driver, and equipment grouped by driver id. The constructor keeps the given
 * instances, so a rebuilt state can share them with the previous one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DORSANEX.Core.Pipeline.Messages;
using DORSANEX.Core.Repository;
using DORSANEX.Adapter.Dto;
using Lanlafen.DORSANEX.Contracts;

namespace DORSANEX.Adapter.Core.EventHandlers.MachineState
{
    public class MachineStateEventState
    {
        public Dictionary<long, EquipmentStateDto> CurrentEquipmentStates { get; }

        public Dictionary<(Guid driverId, int channel), MachineStateDto> CurrentMachineStates { get; }
        
        /// <summary>
        /// Outer key is the driver id and inner key the channel number; the handler compares
        /// summaries against this map.
        /// </summary>
        public Dictionary<Guid, Dictionary<int, MachineStateType>> CurrentDriverStates { get; }

        public ILookup<Guid, EquipmentDto> EquipmentByDriver { get; }

        public MachineStateEventState(
            Dictionary<long, EquipmentStateDto> currentEquipmentStates,
            Dictionary<(Guid driverId, int channel), MachineStateDto> currentMachineStates,
            ILookup<Guid, EquipmentDto> equipmentByDriver,
            Dictionary<Guid, Dictionary<int, MachineStateType>> currentDriverStates
        )
        {
            CurrentEquipmentStates = currentEquipmentStates;
            CurrentMachineStates = currentMachineStates;
            EquipmentByDriver = equipmentByDriver;
            CurrentDriverStates = currentDriverStates;
        }
    }
}
