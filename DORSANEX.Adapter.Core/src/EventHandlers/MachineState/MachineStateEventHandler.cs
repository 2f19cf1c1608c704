/*
 * Turns one machine state event into repository commands that close and open per-channel machine
 * state records and recompute the summary state of each piece of equipment attached to the event's
 * driver. HandleAsync checks its arguments and wraps the result of Handle in a completed task.
 * Handle joins two lazy iterators, so state changes happen only while the returned sequence is
 * enumerated. The handler updates the shared MachineStateEventState as it goes: open machine
 * states, the last known type per driver channel (used for the equipment summary) and open
 * equipment states.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using DORSANEX.Core.Pipeline.Messages;
using DORSANEX.Core.Repository.Commands;
using DORSANEX.Adapter.Dto;
using System;
using System.Linq;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.EventManager;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace DORSANEX.Adapter.Core.EventHandlers.MachineState
{
    public class MachineStateEventHandler: IMessageHandler<MachineStateEventInfo, IEnumerable<IRepositoryCommand>, MachineStateEventState>
    {
        /// <summary>
        /// If an Undefined equipment state began within this span of a SwitchedOff event, it is
        /// converted instead of being closed and followed by a new record.
        /// </summary>
        public static readonly TimeSpan ShortUndefinedStateDuration = TimeSpan.FromSeconds(90);

        public Task<IEnumerable<IRepositoryCommand>> HandleAsync(MachineStateEventInfo message, MachineStateEventState state)
        {
            if (message == null)
                throw new ArgumentNullException(nameof(message));
            if (state == null)
                throw new ArgumentNullException(nameof(state));

            // Nothing here awaits; the commands and state updates are produced later, when the
            // caller enumerates the sequence.
            return Task.FromResult(Handle(message, state));
        }

        private IEnumerable<IRepositoryCommand> Handle(MachineStateEventInfo message, MachineStateEventState state)
        {
            // Machine state commands come first; the equipment part then reads the channel map it
            // updates itself.
            return HandleMachineState(message, state).Concat(HandleEquipmentState(message, state));
        }

        private IEnumerable<IRepositoryCommand> HandleMachineState(MachineStateEventInfo message, MachineStateEventState state)
        {
            var key = (driverId: message.DriverIdentifier, channel: message.Number);
            if (state.CurrentMachineStates.TryGetValue(key, out var currentState))
            {
                // A repeated event of the same type emits nothing and leaves the open record and
                // its start date untouched.
                if (currentState.Type == message.Type)
                    yield break;

                // The previous record is closed at the new event's timestamp, so consecutive
                // records for a channel meet without a gap.
                yield return RepositoryCommands.Update(currentState,
                                                       x => x.EndDate = message.TimeStamp);
            }

            var result = new MachineStateDto(message.DriverIdentifier,
                                             message.DriverStateIdentifier,
                                             channel: message.Number,
                                             startDate: message.TimeStamp,
                                             type: message.Type);
            // The new record replaces the entry, so the next event for this channel is compared
            // against it.
            state.CurrentMachineStates[key] = result;
            yield return new Add<MachineStateDto>(result);
        }

        private IEnumerable<IRepositoryCommand> HandleEquipmentState(MachineStateEventInfo message, MachineStateEventState state)
        {
            // An ILookup returns an empty sequence for an unknown key, so a driver with no
            // equipment yields no commands and skips the channel map update.
            var equipments = state.EquipmentByDriver[message.DriverIdentifier].ToArray();
            if (!equipments.Any())
                yield break;

            // Recording this event's channel first means the summary below already includes the
            // new type.
            UpdateDriverStates(message, state.CurrentDriverStates);

            foreach (var equipmentDto in equipments)
            {
                // Equipment with no open state starts with the raw event type rather than a
                // summary.
                var nextEquipmentState = message.Type;
                if (state.CurrentEquipmentStates.TryGetValue(equipmentDto.Id, out var currentEquipmentState))
                {
                    // This indexer cannot miss, because UpdateDriverStates has just ensured an
                    // entry for this driver.
                    if (!TypeHasChanged(equipmentDto,
                                       currentEquipmentState,
                                       state.CurrentDriverStates[message.DriverIdentifier],
                                       out nextEquipmentState))
                        continue;

                    // A change at the exact start instant retypes the open record instead of
                    // leaving a zero-length one.
                    if (currentEquipmentState.StartDate == message.TimeStamp)
                    {
                        yield return RepositoryCommands.Update(currentEquipmentState,
                                                           x => x.Type = nextEquipmentState);
                        continue;
                    }

                    if (ItWasShortUndefinedStateBeforeSwitchingOff(currentEquipmentState, message))
                    {
                        yield return new ChangeUndefinedStateIntoSwitchedOff(currentEquipmentState);
                        continue;
                    }

                    // The old entry must be removed before the Add below, which would throw on an
                    // existing key.
                    state.CurrentEquipmentStates.Remove(equipmentDto.Id);
                    yield return new CloseEquipmentState(currentEquipmentState, message.TimeStamp);
                }

                currentEquipmentState = new EquipmentStateDto(equipmentDto, message.TimeStamp, nextEquipmentState);
                state.CurrentEquipmentStates.Add(equipmentDto.Id, currentEquipmentState);
                yield return RepositoryCommands.Add(currentEquipmentState);
            }
        }

        private bool ItWasShortUndefinedStateBeforeSwitchingOff(EquipmentStateDto currentState, MachineStateEventInfo message)
        {
            // Duration makes the gap absolute; e.g. Undefined started 10:00:00 and SwitchedOff
            // arrives 10:01:00, giving 60 s ≤ 90 s, so the test holds.
            return ((currentState.StartDate - message.TimeStamp).Duration() <= ShortUndefinedStateDuration) &&
                   (currentState.Type == MachineStateType.Undefined) &&
                   (message.Type == MachineStateType.SwitchedOff);
        }

        private void UpdateDriverStates(MachineStateEventInfo eventInfo, Dictionary<Guid, Dictionary<int, MachineStateType>> currentDriverStates)
        {
            // The first event from a driver creates its channel map; later events overwrite only
            // their own channel.
            if (!currentDriverStates.TryGetValue(eventInfo.DriverIdentifier, out var channels))
            {
                currentDriverStates.Add(eventInfo.DriverIdentifier, channels = new Dictionary<int, MachineStateType>());
            }

            channels[eventInfo.Number] = eventInfo.Type;
        }

        /// <summary>
        /// Channels listed in IgnoredInSummaryStateChannels are left out; e.g. channels {1:
        /// Working, 2: SwitchedOff} with 2 ignored give the summary of [Working] alone. The
        /// computed summary is returned through state even when the result is false.
        /// </summary>
        private bool TypeHasChanged(EquipmentDto equipmentDto, EquipmentStateDto currentEquipmentState, Dictionary<int, MachineStateType> channelsStates, out MachineStateType state)
        {
            var ignoredChannels = equipmentDto.IgnoredInSummaryStateChannels;
            var channelsToAccount = channelsStates.Where(c => !ignoredChannels.Contains(c.Key))
                                                  .Select(c => c.Value)
                                                  .ToArray();

            state = EquipmentSummaryService.GetSummaryState(channelsToAccount);
            if (state == currentEquipmentState.Type)
                return false;

            return true;
        }
    }
}
