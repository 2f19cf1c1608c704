/*
 * Turns message events into repository commands while tracking which messages are open in the
 * shared state. An event with an end time closes the tracked record, or adds an already closed
 * record if none is tracked. An event without one opens and tracks a record, unless that key is
 * already open.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DORSANEX.Core.Pipeline.Messages;
using DORSANEX.Core.Repository.Commands;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.EventManager;
using DtoMessageEventDto = DORSANEX.Adapter.Dto.MessageEventDto;
using IRepositoryCommand = DORSANEX.Core.Repository.Commands.IRepositoryCommand;

namespace DORSANEX.Adapter.Core.EventLogging;

public class MessageEventLogger : IMessageHandler<MessageEventInfo, IEnumerable<IRepositoryCommand>, MessageEventsState>
{
    public Task<IEnumerable<IRepositoryCommand>> HandleAsync(MessageEventInfo message, MessageEventsState state)
    {
        if (message == null)
        {
            throw new ArgumentNullException(nameof(message));
        }

        if (state == null)
        {
            throw new ArgumentNullException(nameof(state));
        }

        // Handle is an iterator. The null checks above run at once, but state changes happen only
        // while the caller enumerates the result, and again on each enumeration.
        return Task.FromResult(Handle(message, state));
    }

    private IEnumerable<IRepositoryCommand> Handle(MessageEventInfo message, MessageEventsState state)
    {
        var key = new MessageEventKey(message);

        if (message.EventEndTime != null)
        {
            if (state.CurrentMessages.TryGetValue(key, out var value))
            {
                yield return RepositoryCommands.Update(value,
                    x => { x.EndDate = message.EventEndTime; });

                // Removing the key lets a later start event for the same message open a new
                // record.
                state.CurrentMessages.Remove(key);
            }
            else
            {
                var newEvent = new DtoMessageEventDto(message)
                {
                    EndDate = message.EventEndTime
                };

                yield return RepositoryCommands.Add(newEvent);
            }
        }
        else
        {
            // A repeated start event for an open key yields no command.
            if (!state.CurrentMessages.ContainsKey(key))
            {
                var newMessage = new DtoMessageEventDto(message);
                state.CurrentMessages.Add(key, newMessage);
                yield return RepositoryCommands.Add(newMessage);
            }
        }
    }
}
