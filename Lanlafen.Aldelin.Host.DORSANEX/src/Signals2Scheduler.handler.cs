/*
 * Manages handler items: loading them at startup, binding them to triggers, switching them on and
 * off, and running every working handler bound to a trigger for one of its signals. A binding is
 * kept as id lists on both sides, the handler's Triggers and the trigger's Handlers, and
 * SyncBindings updates the other side by set difference. ExecuteHandlersAsync takes a handler's
 * semaphore for the length of one run and releases it in that run's finally. It then waits for all
 * runs and records each handler's outcome as its state.
 */
using DORSANEX.Core.Localization;
using Microsoft.Extensions.Logging;
using Lanlafen.DORSANEX.Common;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public partial class Signals2Scheduler
{
  private async Task InitializeHandlersAsync()
  {
    var items = Query.All<Signals2ScriptHandler>().ToArray();
    foreach (var entity in items)
    {
      Signals2Item handler = null;
      try
      {
        var dto = new Signals2HandlerDto(entity);
        // Triggers are loaded after handlers, so binding lookups would find none; the stored lists
        // are kept as they are instead.
        handler = Add(dto, addTriggerBindings: false);
        if (entity.IsSwitch)
        {
          await SwitchOnHandlerAsync(handler);
        }
      }
      catch (Exception e)
      {
        logger.LogError(e, "Error");
        // If Add threw, handler is null and there is no state to set.
        handler?.SetState(Signals2State.ErrorRunning, e);
      }
      handler = null;
    }
  }
  
  private IEnumerable<Signals2GeneralDto> GetHandlerItems()
  {
    return Handlers.Select(x => ItemToDto(x.Value, Signals2Type.Handler));
  }
  
  private Signals2Item GetHandlerItem(long id)
  {
    Handlers.TryGetValue(id, out var type);
    return type;
  }

  private Signals2Item AddOrUpdateHandler(long id)
  {
    var dto = new Signals2HandlerDto(Query.Single<Signals2ScriptHandler>(id));
    
    var item = GetHandlerItem(id);
    if (item == null)
    {
      item = Add(dto);
    }
    else
    {
      Update(item, dto);
    }
    
    return item;
  }

  private Signals2Item Add(Signals2HandlerDto dto, bool addTriggerBindings = true)
  {
    var item = new Signals2Item { Dto = dto };
    var id = dto.Id.Value;

    if (!Handlers.TryAdd(id, item))
    {
      throw new Exception("not added");
    }

    if (addTriggerBindings)
    {
      AddTriggerBindings(id, dto.Triggers);
    }

    ScriptSemaphoreSlims.TryAdd(id, new SemaphoreSlim(1, 1));
    
    return item;
  }

  private void Update(Signals2Item item, Signals2HandlerDto dto)
  {
    // A stopped handler is fully replaced: bindings are synced, the script is dropped and
    // IsCompile is cleared so the next start compiles the new text. A working one only takes Name,
    // Description and IsSwitch, so its script and trigger list stay until it is stopped and
    // updated again.
    if(item.State.IsWork == false)
    {
      var prevDto = (Signals2HandlerDto)item.Dto;
      
      SyncBindings(prevDto.Id!.Value, prevDto, dto);
      
      item.Dto = dto;
      item.Script = null;
      item.State.IsCompile = false;
    }
    else
    {
      item.Dto.Name = dto.Name;
      item.Dto.Description = dto.Description;
      ((Signals2HandlerDto)item.Dto).IsSwitch = dto.IsSwitch;
    }
  }

  private void SyncBindings(long handlerId, Signals2HandlerDto prev, Signals2HandlerDto next)
  {
    //remove
    var removedKeys = prev.Triggers.Except(next.Triggers);
    // For example, previous triggers [1, 2] and new [2, 3] unbind the handler from trigger 1 and
    // bind it to trigger 3.
    RemoveTriggerBindings(handlerId, removedKeys);
    
    //add
    var addedKeys = next.Triggers.Except(prev.Triggers);
    AddTriggerBindings(handlerId, addedKeys);
  }


  private void RemoveTriggerBindings(long handlerId, IEnumerable<long> triggerIds)
  {
    foreach (var triggerId in triggerIds)
    {
      var trigger = GetTriggerItem(triggerId);
      if (trigger != null)
      {
        ((Signals2TriggerDto)trigger.Dto).Handlers.Remove(handlerId);
      }
      else
      {
        logger.LogWarning($"not found trigger: {triggerId}");
      }
    }
  }

  private void AddTriggerBindings(long handlerId, IEnumerable<long> triggerIds)
  {
    foreach (var triggerId in triggerIds)
    {
      var trigger = GetTriggerItem(triggerId);
      if (trigger != null)
      {
        ((Signals2TriggerDto)trigger.Dto).Handlers.Add(handlerId);
      }
      else
      {
        logger.LogWarning($"not found trigger: {triggerId}");
      }
    }
  }

  private bool TryRemoveHandler(long id)
  {
    var handler = GetHandlerItem(id);
    var dto = (Signals2HandlerDto)handler.Dto;
    
    // The handler is unbound from every trigger before it leaves the map; its semaphore stays.
    RemoveTriggerBindings(id, dto.Triggers);
    
    return Handlers.TryRemove(id, out _);
  }

  private async Task SwitchOnHandlerAsync(Signals2Item item)
  {
    // Throws if already working and compiles if needed; the flags below are set only after this
    // succeeds.
    await PreStartAsync(item);
    
    var entity = Query.Single<Signals2ScriptHandler>(item.Dto.Id!);
    var dto = (Signals2HandlerDto)item.Dto;
    
    entity.IsSwitch = true;
    dto.IsSwitch = true;

    item.State.IsWork = true;
  }

  private void SwitchOffHandler(Signals2Item item)
  {
    var entity = Query.Single<Signals2ScriptHandler>(item.Dto.Id!);
    var dto = (Signals2HandlerDto)item.Dto;
    
    entity.IsSwitch = false;
    dto.IsSwitch = false;

    item.State.IsWork = false;
  }

  private async Task ExecuteHandlersAsync(Signals2Item trigger, Signals2ScriptEventArgs args, CancellationToken token)
  {
    // Handlers are taken from the trigger's own list, in its order.
    var ids = ((Signals2TriggerDto)trigger.Dto).Handlers;
    var tasks = new List<Task>();
    foreach (var hanlerId in ids)
    {
      token.ThrowIfCancellationRequested();
      
      var handler = GetHandlerItem(hanlerId);
      // Handlers that are not working are skipped without a state change.
      if (handler is { State.IsWork: true })
      {
        // Held until the run's finally, so a handler bound to several triggers processes one
        // signal at a time.
        await SemaphoreSlimWaitAsync(hanlerId);

        // The handler is the task's AsyncState, which lets the wait loop below tell which item
        // finished.
        var tcs = new TaskCompletionSource<bool>(handler);
        var handedOver = false;
        try
          {
            tasks.Add(tcs.Task);
                      
            handler.Activate(trigger.Dto.Id);
            // Completion is tracked through tcs rather than through Execute. handedOver turns true
            // once the delegate has begun, after which its finally owns cleanup.
            sessionExecutor.Execute(async () =>
            {
              handedOver = true;
              try
              {
                var h = (ISignals2HandlerBase)handler.Script;
                // The returned task is awaited, so exceptions thrown at any point reach the catch below.
                await h.SignalHandleAsync(args);
                tcs.TrySetResult(true);
              }
              catch (Exception e)
              {
                tcs.TrySetException(e);
              }
              finally
              {
                // The handler is deactivated and its lock released when the handler finishes.
                handler.Deactivate();
                SemaphoreSlimRelease(hanlerId);
              }
            });
          }
          catch (Exception e)
          {
            handler.SetState(Signals2State.ErrorWorking, e.Message);
            logger.LogError(e, "Error");
            tcs.TrySetException(e);
            // Once the run has been handed over, its own finally deactivates it and releases the lock.
            if (!handedOver)
            {
              handler.Deactivate();
              SemaphoreSlimRelease(hanlerId);
            }
          }
      }
    }
    
    // Each finished run sets its handler's state to Ok or ErrorWorking, in completion order, until
    // none remain.
    while (tasks.Any())
    {
      var task = await Task.WhenAny(tasks);
      
      var item = task.AsyncState as Signals2Item;
      
      if (task.IsFaulted)
      {
        item.SetState(Signals2State.ErrorWorking, task.Exception);
        logger.LogError(task.Exception, "Error");
      }
      else
      {
        item.SetState(Signals2State.Ok);
      }
      
      tasks.Remove(task);
    }
  }
  
  private void DisposeHandlers()
  {
    foreach (var item in Handlers.Values)
    {
      // Runs are cancelled before their script instances are disposed.
      item.Cancel();
      item.Script?.Dispose();
      item.Script = null;
    }
  }
}
