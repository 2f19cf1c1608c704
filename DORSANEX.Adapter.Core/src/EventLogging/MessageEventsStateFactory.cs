/*
 * Builds the message state, reusing a state passed in or else loading every record with no end
 * date from the repository. Loaded records are grouped by key in memory. The newest by TimeStamp
 * stays open; older ones are closed at its time and saved.
 */
using System.Collections.Generic;
using System.Linq;
using DORSANEX.Core.Pipeline.Messages;
using DORSANEX.Core.Repository;
using DtoMessageEventDto = DORSANEX.Adapter.Dto.MessageEventDto;

namespace DORSANEX.Adapter.Core.EventLogging;

public class MessageEventsStateFactory : IMessageHandlerStateFactory<MessageEventsState>
{
    private readonly IRepository<DtoMessageEventDto> messagesRepository;
    public MessageEventsState Build(MessageEventsState currentState = null)
    {
        if (currentState != null)
        {
            return currentState;
        }

        var currentMessages = new Dictionary<MessageEventKey, DtoMessageEventDto>();

        var groups = messagesRepository
            .Get()
            .Where(x => x.EndDate == null)
            .ToArray()
            .GroupBy(x => new MessageEventKey(x));

        foreach (var group in groups)
        {
            // Example: open records at 10, 20 and 30 for one key keep 30 as current; those at 20
            // and 10 get EndDate 30 and are updated.
            var ordered = group.OrderByDescending(x => x.TimeStamp);
            var first = currentMessages[group.Key] = ordered.First();
            foreach (var message in ordered.Skip(1))
            {
                message.EndDate = first.TimeStamp;
                messagesRepository.Update(message);
            }
        }
        
        return new MessageEventsState(currentMessages);
    }

    public MessageEventsStateFactory(IRepository<DtoMessageEventDto> messagesRepository)
    {
        this.messagesRepository = messagesRepository;
    }
}
