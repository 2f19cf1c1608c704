/*
 * Manages trigger items and the path a signal takes from a trigger script to its handlers. A
 * running trigger raises OnHandler, and Trigger_OnHandler fills in a missing trigger id and
 * enqueues the args on that trigger's queue. A single background loop polls the queues every
 * DelaySignalsWorkerMilliseconds and starts at most one task per trigger with pending signals.
 * That task drains the signals present when it began, one at a time under the trigger's semaphore,
 * through ExecuteHandlersAsync. Starting and stopping subscribe and unsubscribe the script's
 * events and bound its StartAsync and StopAsync by the configured timeouts.
 */
using System.Collections.Concurrent;
using DORSANEX.Core.Localization;
using Microsoft.Extensions.Logging;
using Lanlafen.DORSANEX.Common;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public partial class Signals2Scheduler
{
  private async Task InitializeTriggersAsync()
  {
    var items = Query.All<Signals2ScriptTrigger>().ToArray();
    foreach (var entity in items)
    {
      Signals2Item trigger = null;
      try
      {
        var dto = new Signals2TriggerDto(entity);
        // Handlers are already loaded here, but each side keeps its stored binding lists, so no
        // cross-binding is done.
        trigger = Add(dto, addHandlerBindings: false);
        if(entity.IsAutoStartup)
        {
          await StartTriggerAsync(trigger);
        }
      }
      catch (Exception e)
      {
        logger.LogError(e, "Signals 2.0 script {id} failed to start", entity.Id);
        trigger?.SetState(Signals2State.ErrorRunning, e);
      }
      trigger = null;
    }

    // Started once, after every trigger is loaded; it runs until Cts is cancelled.
    SignalsQueueWorkerTask = Task.Run(() => TriggerSignalsQueueWorkerAsync(Cts.Token), Cts.Token);
  }
  
  private IEnumerable<Signals2GeneralDto> GetTriggerItems()
  {
    return Triggers.Select(x => ItemToDto(x.Value, Signals2Type.Trigger));
  }

  private Signals2Item GetTriggerItem(long id)
  {
    Triggers.TryGetValue(id, out var type);
    return type;
  }

  private async Task TriggerSignalsQueueWorkerAsync(CancellationToken token)
  {
    // Trigger id to its running drain task, so a trigger with a task in flight is not started
    // again.
    var working = new ConcurrentDictionary<long, Task>();
    while (true)
    {
      // Cancellation ends the loop by exception; the finally below checks again, so the loop also
      // stops after a failed pass.
      token.ThrowIfCancellationRequested();

      try
      {
        //удаляем завершенные менеджеры
        RemoveCompletedTriggers(working);
        
        //получаем Id триггеров, которые сейчас обрабатываются
        var ids = working.Keys.ToArray();
        
        //берём триггеры, в которых есть неисполенные сигналы
        var notStartedIds = TriggerSignalsQueue
          .Where(x => ids.Contains(x.Key) == false)
          .Where(x => x.Value.Count > 0)
          .Select(x => x.Key)
          .ToArray();
        
        //каждый триггер запускается в фоновом потоке
        for (int index = 0; index < notStartedIds.Length; index++)
        {
          // Copied to a local so each task captures its own id.
          long id = notStartedIds[index];
          var task = Task.Run(async () =>
            {
              if (TriggerSignalsQueue.TryGetValue(id, out var queue))
              {
                var trigger = GetTriggerItem(id);
                
                if (trigger != null)
                {
                  // The count is taken once. With 3 signals queued, exactly 3 dequeues are tried,
                  // and signals arriving meanwhile wait for a later pass.
                  var q = queue.Count;
                  while (q-- > 0)
                  {
                    token.ThrowIfCancellationRequested();

                    if (queue.TryDequeue(out var args))
                    {
                      // A signal dequeued while the trigger is stopped is discarded.
                      if (trigger.State.IsWork)
                      {
                        // Held per signal, so a stop or update of this trigger waits only until
                        // the current signal's handlers finish.
                        await SemaphoreSlimWaitAsync(id);
                        try
                        {
                          await ExecuteHandlersAsync(trigger, args, token);
                        }
                        catch (Exception e)
                        {
                          logger.LogError(e, "Error");
                        }
                        finally
                        {
                          SemaphoreSlimRelease(id);
                        }
                      }
                    }
                    else
                    {
                      logger.LogError($"{nameof(TriggerSignalsQueue)} dequeue for triggerId: {id}");
                    }
                  }
                }
                else
                {
                  logger.LogError($"{nameof(TriggerSignalsQueue)} not found triggerId: {id}");
                }
              }

              // The task removes itself when done; RemoveCompletedTriggers also clears finished
              // entries.
              working.TryRemove(id, out _);
            }, 
            token);
          
          // A task that has already finished is not tracked.
          if (task.IsCompleted == false)
          {
            working.TryAdd(id, task);
          }
        }
      }
      catch (Exception e)
      {
        logger.LogError(e, "Error");
      }
      finally
      {
        token.ThrowIfCancellationRequested();
        await Task.Delay(DelaySignalsWorkerMilliseconds);
      }
    }
  }
  
  private void RemoveCompletedTriggers(ConcurrentDictionary<long, Task> working)
  {
    // Keys are collected first and removed afterwards.
    long[] completed = working
      .Where(x => x.Value.IsCompleted)
      .Select(x => x.Key)
      .ToArray();
    
    foreach (var trigger in completed)
    {
      working.TryRemove(trigger, out _);
    }
  }
  
  private Signals2Item AddOrUpdateTrigger(long id)
  {
    var dto = new Signals2TriggerDto(Query.Single<Signals2ScriptTrigger>(id));
    
    var item = GetTriggerItem(id);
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

  private Signals2Item Add(Signals2TriggerDto dto, bool addHandlerBindings = true)
  {
    var item = new Signals2Item { Dto = dto };
    var id = dto.Id.Value;

    if (!Triggers.TryAdd(id, item))
    {
      throw new Exception("not added");
    }

    if (addHandlerBindings)
    {
      AddHandlerBindings(id, dto.Handlers);
    }

    // An existing semaphore for this id is kept.
    ScriptSemaphoreSlims.TryAdd(id, new SemaphoreSlim(1, 1));
    // A queue left by an earlier trigger with the same id is replaced by a fresh one.
    TriggerSignalsQueue[id] = new ConcurrentQueue<Signals2ScriptEventArgs>();
    
    return item;
  }

  private void Update(Signals2Item item, Signals2TriggerDto dto)
  {
    // Same rule as for handlers: a stopped trigger is fully replaced and must recompile, while a
    // working one takes only Name, Description and IsAutoStartup.
    if(item.State.IsWork == false)
    {
      var prevDto = (Signals2TriggerDto)item.Dto;

      SyncBindings(prevDto.Id!.Value, prevDto, dto);
      
      item.Dto = dto;
      item.Script = null;
      item.State.IsCompile = false;
    }
    else
    {
      item.Dto.Name = dto.Name;
      item.Dto.Description = dto.Description;
      ((Signals2TriggerDto)item.Dto).IsAutoStartup = dto.IsAutoStartup;
    }
  }
  
  private void SyncBindings(long triggerId, Signals2TriggerDto prev, Signals2TriggerDto next)
  {
    //remove
    var removedKeys = prev.Handlers.Except(next.Handlers);
    // For example, previous handlers [4, 5] and new [5] remove this trigger id from handler 4's
    // Triggers list.
    RemoveHandlerBindings(triggerId, removedKeys);
    
    //add
    var addedKeys = next.Handlers.Except(prev.Handlers);
    AddHandlerBindings(triggerId, addedKeys);
  }

  private void RemoveHandlerBindings(long triggerId, IEnumerable<long> handlerIds)
  {
    foreach (var handlerId in handlerIds)
    {
      var handler = GetHandlerItem(handlerId);
      if (handler != null)
      {
        ((Signals2HandlerDto)handler.Dto).Triggers.Remove(triggerId);
      }
      else
      {
        logger.LogWarning($"not found handler: {handlerId}");
      }
    }
  }

  private void AddHandlerBindings(long triggerId, IEnumerable<long> handlerIds)
  {
    foreach (var handlerId in handlerIds)
    {
      var handler = GetHandlerItem(handlerId);
      if (handler != null)
      {
        ((Signals2HandlerDto)handler.Dto).Triggers.Add(triggerId);
      }
      else
      {
        logger.LogWarning($"not found handler: {handlerId}");
      }
    }
  }

  private bool TryRemoveTrigger(long id)
  {
    var trigger = GetTriggerItem(id);
    var dto = (Signals2TriggerDto)trigger.Dto;
    
    // The trigger is unbound from its handlers before removal; its queue stays in
    // TriggerSignalsQueue.
    RemoveHandlerBindings(id, dto.Handlers);
    
    return Triggers.TryRemove(id, out _);
  }

  private async Task StartTriggerAsync(Signals2Item item)
  {
    ISignals2TriggerBase trigger = null;
    try
    {
      await PreStartAsync(item);
       
      // Script is set by the compile inside PreStartAsync, or by an earlier one.
      trigger = (ISignals2TriggerBase)item.Script;

      // Marked working and subscribed before starting, so signals raised while StartAsync is still
      // running are not lost.
      item.State.IsWork = true;
      trigger.OnError += Trigger_OnError;
      trigger.OnHandler += Trigger_OnHandler;
      // The script's StartAsync runs through sessionExecutor, and the returned task is raced
      // against the start timeout below.
      var task = sessionExecutor.Execute(() => trigger.StartAsync());
      
      //задача запуска может "зависнуть", чтобы этого избежать делаем таймаут
      if (await Task.WhenAny(task, Task.Delay(StartTimeoutMilliseconds)) != task)
      {
        //пытаемся остановить, для освобождения ресурсов
        await trigger.StopAsync();
        // With the default 5000, a start still running after 5 seconds is stopped. This throw then
        // reaches the catch, which unsubscribes the events and marks the trigger not working.
        throw new Exception($"expired timeout in {StartTimeoutMilliseconds} milliseconds, stopped");
      }
      if (task.IsFaulted)
      {
        // task.Exception is the AggregateException holding the failure from StartAsync.
        throw task.Exception;
      }
      
      item.SetState(Signals2State.Ok);
      item.State.IsWork = true;
    }
    catch (Exception e)
    {
      // A failed start leaves the trigger stopped and its handlers unsubscribed, so a retry
      // subscribes them once.
      if (trigger != null)
      {
        trigger.OnError -= Trigger_OnError;
        trigger.OnHandler -= Trigger_OnHandler;
        item.State.IsWork = false;
      }
      item.SetState(Signals2State.ErrorRunning, e);
      throw;
    }
  }

  private async Task StopTriggerAsync(Signals2Item item)
  {
    try
    {
      // Unsubscribing first means no new signals are queued while stopping. Signals already queued
      // remain and are discarded by the worker once IsWork is false.
      var trigger = (ISignals2TriggerBase)item.Script;
      trigger.OnError -= Trigger_OnError;
      trigger.OnHandler -= Trigger_OnHandler;
      
      var task = trigger.StopAsync();
      
      //задача остановки может "зависнуть", чтобы этого избежать делаем таймаут
      if (await Task.WhenAny(task, Task.Delay(StopTimeoutMilliseconds)) != task)
      {
        // A timeout or a fault still leaves the trigger marked not working, with state
        // ErrorRunning.
        throw new Exception($"expired timeout in {StopTimeoutMilliseconds} milliseconds, stopped");
      }
      
      if (task.IsFaulted)
      {
        throw task.Exception;
      }
        
      item.SetState(Signals2State.Ok);
      item.State.IsWork = false;
    }
    catch (Exception e)
    {
      logger.LogError(e, "Error");
      item.SetState(Signals2State.ErrorRunning, e);
      item.State.IsWork = false;
      throw;
    }
  }

  private void Trigger_OnHandler(Signals2ScriptEventArgs args)
  {
    // A zero id is filled in by finding the trigger whose Script is the sender. If none matches,
    // it stays 0, and the lookup below logs a warning.
    if (args.TriggerId == 0)
    {
      var trigger = Triggers.Values.FirstOrDefault(x => x.Script == args.Sender);
      if (trigger != null)
      {
        if (trigger.Dto.Id.HasValue)
        {
          args.TriggerId = trigger.Dto.Id.Value;
        }
      }
    }
    var item = GetTriggerItem(args.TriggerId);
    if (item != null)
    {
      // Every received signal resets the trigger's state to Ok.
      item.SetState(Signals2State.Ok);
      
      if (TriggerSignalsQueue.TryGetValue(args.TriggerId, out var queue))
      {
        queue.Enqueue(args);
      }
      else
      {
        logger.LogError($"not enqueue {args}");
      }
    }
    else
    {
      logger.LogWarning($"Trigger not found {args}");
    }
  }

  private void Trigger_OnError(Signals2ScriptEventArgs args)
  {
    var item = GetTriggerItem(args.TriggerId);
    if (item != null)
    {
      // The state text is args.Obj's string form.
      item.SetState(Signals2State.ErrorWorking, args.Obj.ToString());
    }
    else
    {
      logger.LogWarning($"Trigger not found {args}");
    }
  }
  
  private void DisposeTriggers()
  {
    foreach (var item in Triggers.Values)
    {
      // Scripts are disposed without StopAsync being called on them.
      item.Script?.Dispose();
      item.Script = null;
    }
  }
}
