/*
 * Builds the state for the machine state handler. When a previous state is passed, its three
 * dictionaries are reused as they are; otherwise open records are loaded from the repositories and
 * repaired first. The equipment lookup is reloaded from the repository on every Build.
 */
using System.Collections.Generic;
using System.Linq;
using DORSANEX.Core.Pipeline.Messages;
using DORSANEX.Core.Repository;
using DORSANEX.Adapter.Dto;
using System;
using System.Linq.Expressions;

namespace DORSANEX.Adapter.Core.EventHandlers.MachineState
{
    public class MachineStateEventStateFactory : IMessageHandlerStateFactory<MachineStateEventState>
    {
        private readonly IRepository<EquipmentStateDto> equipmentStateRepository;

        private readonly IRepository<MachineStateDto> machineStateRepository;

        private readonly IRepository<EquipmentDto> equipmentRepository;

        public MachineStateEventState Build(MachineStateEventState currentState = null)
        {
            var machineStates = currentState?.CurrentMachineStates ?? GetUnfinishedMachineStates();
            // Derived from the machine states, e.g. {(A,1): Working, (A,2): SwitchedOff} becomes
            // {A: {1: Working, 2: SwitchedOff}}.
            var driverStates = currentState?.CurrentDriverStates ?? machineStates.GroupBy(x => x.Key.driverId).ToDictionary(x => x.Key, x => x.ToDictionary(v => v.Key.channel, v => v.Value.Type));
            var equipmentStates = currentState?.CurrentEquipmentStates ?? GetUnfinishedEquipmentStates();

            return new MachineStateEventState(
                equipmentStates,
                machineStates,
                GetEquipment(),
                driverStates
            );
        }

        /// <summary>
        /// Where a driver channel has several records without an end date, the newest is kept open
        /// and each older one is closed at the start of the next newer. Example: starts 10:00,
        /// 10:05 and 10:09 leave 10:09 open, end 10:05 at 10:09 and end 10:00 at 10:05.
        /// </summary>
        private Dictionary<(Guid driverId, int channel), MachineStateDto> GetUnfinishedMachineStates()
        {
            var latestMachineStates = new List<MachineStateDto>();

            var machineStates = machineStateRepository.Get().Where(x => x.EndDate == null).ToArray().GroupBy(state => (state.DriverId, state.Channel)).ToDictionary(
                group => group.Key,
                group => group.OrderByDescending(x => x.StartDate).ToList()
            );

            foreach (var pair in machineStates)
            {
                var finishDate = pair.Value.First().StartDate;
                // Iterates over a copy, because the loop removes items from the list it walks.
                foreach (var stateToFinish in pair.Value.Skip(1).ToArray())
                {
                    stateToFinish.EndDate = finishDate;
                    pair.Value.Remove(stateToFinish);
                    latestMachineStates.Add(stateToFinish);
                    finishDate = stateToFinish.StartDate;
                }
            }

            // Every repaired record is persisted in one Update call; the array is empty when
            // nothing needed closing.
            machineStateRepository.Update(latestMachineStates.ToArray());

            // Single holds because each group is left with exactly its newest record.
            return machineStates.ToDictionary(x => x.Key, x => x.Value.Single());
        }

        /// <summary>
        /// Repeats the same repair for equipment states, grouped by equipment id.
        /// </summary>
        private Dictionary<long, EquipmentStateDto> GetUnfinishedEquipmentStates()
        {
            var latestEquipmentStates = new List<EquipmentStateDto>();

            var equipmentStates = equipmentStateRepository.Get().Where(x => x.EndDate == null).ToArray().GroupBy(state => state.Equipment.Id).ToDictionary(
                group => group.Key,
                group => group.OrderByDescending(x => x.StartDate).ToList()
            );

            foreach (var pair in equipmentStates)
            {
                var finishDate = pair.Value.First().StartDate;
                foreach (var stateToFinish in pair.Value.Skip(1).ToArray())
                {
                    stateToFinish.EndDate = finishDate;
                    pair.Value.Remove(stateToFinish);
                    latestEquipmentStates.Add(stateToFinish);
                    finishDate = stateToFinish.StartDate;
                }
            }

            equipmentStateRepository.Update(latestEquipmentStates.ToArray());

            return equipmentStates.ToDictionary(x => x.Key, x => x.Value.Single());
        }
        
        private ILookup<Guid, EquipmentDto> GetEquipment()
        {
            return equipmentRepository.Get().ToArray().ToLookup(x => x.DriverId);
        }

        public MachineStateEventStateFactory(IRepository<EquipmentStateDto> equipmentStateRepository, IRepository<MachineStateDto> machineStateRepository, IRepository<EquipmentDto> equipmentRepository)
        {
            this.equipmentStateRepository = equipmentStateRepository;
            this.machineStateRepository = machineStateRepository;
            this.equipmentRepository = equipmentRepository;
        }
    }
}
