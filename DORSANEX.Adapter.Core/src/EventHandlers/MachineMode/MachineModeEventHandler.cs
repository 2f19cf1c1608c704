/*
 * Turns machine-mode events into repository commands and keeps a cache of the open mode record for
 * each driver and channel in the shared state. A different mode closes the open record by setting
 * its end date to the event time, then adds and caches a new record. A repeated mode emits
 * nothing. Commands are produced lazily, so the cache changes only as the returned sequence is
 * enumerated.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using DORSANEX.Core.Pipeline.Messages;
using DORSANEX.Core.Repository.Commands;
using DORSANEX.Adapter.Dto;
using System;
using Lanlafen.DORSANEX.EventManager;

namespace DORSANEX.Adapter.Core.EventHandlers.MachineMode
{
    public class MachineModeEventHandler : IMessageHandler<MachineModeEventInfo, IEnumerable<IRepositoryCommand>, MachineModeEventState>
    {
        public Task<IEnumerable<IRepositoryCommand>> HandleAsync(MachineModeEventInfo message, MachineModeEventState state)
        {
            if (message == null)
                throw new ArgumentNullException(nameof(message));
            if (state == null)
                throw new ArgumentNullException(nameof(state));

            // Arguments are checked here, outside the iterator, so null input throws on this call
            // rather than on first enumeration.
            return Task.FromResult(Handle(message, state));
        }

        private IEnumerable<IRepositoryCommand> Handle(MachineModeEventInfo message, MachineModeEventState state)
        {
            var key = (driverId: message.DriverIdentifier, channel: message.Number);
            if (state.CurrentModes.TryGetValue(key, out var currentState))
            {
                // When the event has the same mode as the open record, nothing is closed or
                // opened, and the sequence is empty.
                if (currentState.Mode == message.Mode)
                    yield break;

                // Removed first so the Add below does not throw on the existing key.
                state.CurrentModes.Remove(key);
                yield return RepositoryCommands.Update(currentState, 
                    x => x.EndDate = message.TimeStamp);
            }

            var result = new MachineModeRecordDto(message.DriverIdentifier, 
                message.DriverStateIdentifier,
                channel: message.Number,
                start: message.TimeStamp,
                mode: message.Mode);
            state.CurrentModes.Add(key, result);
            yield return new Add<MachineModeRecordDto>(result);
        }
    }
}
