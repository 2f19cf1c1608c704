/*
 * One class subscribes to three kinds of event: user actions being added, user actions being
 * updated and security audit actions being updated. Each handler writes the injected database
 * context and a message to the console, then finishes. The context is only printed and is never
 * queried.
 */
using DORSANEX.Audit.Common.Models;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.EventHandling;
using DORSANEX.Core.EventHandling.Events;

namespace DORSANEX.Audit.Subscribers;

public class OnUserActionAddedSubscriber(IDatabaseContext context) :
    IEventSubscriber<EntityIsAddedEvent<UserActionModel>>,
    IEventSubscriber<EntityIsUpdatedEvent<UserActionModel>>, 
    IEventSubscriber<EntityIsUpdatedEvent<SecurityAuditActionModel>>
{
    public async Task HandleAsync(EntityIsAddedEvent<UserActionModel> currentEvent,
        CancellationToken cancellationToken)
    {
        Console.WriteLine(context);
        Console.WriteLine($"Action {currentEvent.Data.ActionName} is registered");
        // Awaiting a task that has already completed lets the method finish at once.
        await Task.FromResult(true);
    }
    
   
    public async Task HandleAsync(EntityIsUpdatedEvent<UserActionModel> currentEvent,
        CancellationToken cancellationToken)
    {
        Console.WriteLine(context);
        Console.WriteLine($"Action {currentEvent.Data.ActionName} is updated");
        await Task.FromResult(true);
    }

    public async Task HandleAsync(EntityIsUpdatedEvent<SecurityAuditActionModel> currentEvent,
        CancellationToken cancellationToken)
    {
        Console.WriteLine(context);
        // Security audit actions are reported by their Id rather than by an action name.
        Console.WriteLine($"Action {currentEvent.Data.Id} is updated");
        await Task.FromResult(true);
    }
}
