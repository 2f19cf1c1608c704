/*
 * Forwards storage operation add and delete events to the storage operation service, passing each
 * event's payload unchanged. It returns the service's task directly instead of awaiting it here.
 */
namespace DORSANEX.Kpi.EventHandlers;

using System.Threading;
using System.Threading.Tasks;
using Core.EventHandling;
using Core.EventHandling.Events;
using Contracts;
using Services;

public class StorageOperationEventsHandler : IEventSubscriber<EntityIsAddedEvent<StorageOperation>>, IEventSubscriber<EntityIsDeletedEvent<StorageOperation>>
{
  private readonly IStorageOperationService storageOperationService;


  public StorageOperationEventsHandler(IStorageOperationService storageOperationService)
  {
    this.storageOperationService = storageOperationService;
  }


  public Task HandleAsync(EntityIsAddedEvent<StorageOperation> currentEvent, CancellationToken timeoutExpiredToken)
  {
    return this.storageOperationService.OperationAddedAsync(currentEvent.Data);
  }

  public Task HandleAsync(EntityIsDeletedEvent<StorageOperation> currentEvent, CancellationToken timeoutExpiredToken)
  {
    return this.storageOperationService.OperationRemovedAsync(currentEvent.Data);
  }
}
