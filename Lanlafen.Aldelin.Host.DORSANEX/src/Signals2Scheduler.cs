/*
 * Holds triggers, handlers and common scripts in three id-keyed maps and exposes start, stop,
 * compile, query, add-or-update and delete for them by id and Signals2Type. Each Add gives the id
 * a SemaphoreSlim(1,1) in one shared map, so equal ids of different types share a semaphore.
 * Public operations take it to serialize work on an id; an id with no semaphore is not locked at
 * all. InitializeAsync must run first: it loads and builds common scripts, then handlers, then
 * triggers, and the trigger step starts the background queue worker. Errors are logged and
 * rethrown, and StartAsync and StopAsync wrap the message in a localized exception.
 */
using System.Collections.Concurrent;
using System.Reflection;
using System.Text;
using DORSANEX.Core.Localization;
using DORSANEX.Core.Settings;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Lanlafen.DORSANEX.Common;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Security;

// ReSharper disable AccessToDisposedClosure

namespace Lanlafen.Aldelin.Host.DORSANEX;

public partial class Signals2Scheduler : ISignals2Scheduler, IDisposable
{
  /// <summary>
  /// Folder name handed to compileService when the common scripts are built.
  /// </summary>
  public const string CommonTempFolder = "Signals2_Common";

  #region Fields

  private readonly ISignals2ScriptService scriptService;
  /// <summary>
  /// Assemblies referenced by the common build; filled once in the constructor.
  /// </summary>
  private readonly ICollection<Assembly> assembliesForCompilation;
  private readonly ILogger<Signals2Scheduler> logger;
  private readonly ISystemSessionExecutor sessionExecutor;
  private readonly ICompileService compileService;
  private readonly ILocalizationService<LocalizationResources> localizer;
  /// <summary>
  /// Set when InitializeTriggersAsync starts the queue worker; stopped through Cts rather than
  /// awaited.
  /// </summary>
  private Task SignalsQueueWorkerTask;
  
  private readonly ConcurrentDictionary<long, Signals2Item> CommonScripts = new();
  /// <summary>
  /// Shared build state of the common scripts; writers take StateCommonScriptsLocker.
  /// </summary>
  public Signals2StateDto StateCommonScripts { get; } = new();
  private readonly object StateCommonScriptsLocker = new();

  /// <summary>
  /// Milliseconds: the first two bound a trigger script's StartAsync and StopAsync, and the third
  /// is the queue worker's pause between passes. The constructor may override all three from
  /// options.
  /// </summary>
  private readonly int StartTimeoutMilliseconds = 5000;
  private readonly int StopTimeoutMilliseconds = 5000;
  private readonly int DelaySignalsWorkerMilliseconds = 1000;
  /// <summary>
  /// Cancelled in Dispose, which ends the queue worker loop and the per-trigger drain tasks that
  /// observe its token.
  /// </summary>
  private readonly CancellationTokenSource Cts = new();
  /// <summary>
  /// Per-id lock created by the Add methods and disposed in Dispose.
  /// </summary>
  private readonly ConcurrentDictionary<long, SemaphoreSlim> ScriptSemaphoreSlims = new();

  /// <summary>
  /// Keyed by the DTO id, like Triggers and CommonScripts.
  /// </summary>
  private readonly ConcurrentDictionary<long, Signals2Item> Handlers = new();

  private readonly ConcurrentDictionary<long, Signals2Item> Triggers = new();

  /// <summary>
  /// A plain Dictionary read by the worker thread; entries are set in Add for triggers (a trigger
  /// added again gets a fresh queue) and never removed.
  /// </summary>
  private readonly Dictionary<long, ConcurrentQueue<Signals2ScriptEventArgs>> TriggerSignalsQueue = new();

  #endregion

  #region Constructors

  public Signals2Scheduler(
    ILogger<Signals2Scheduler> logger, 
    ISignals2ScriptService scriptService,
    ISystemSessionExecutor sessionExecutor,
    ICompileService compileService,
    IOptions<Signals2Options> options,
    ILocalizationService<LocalizationResources> localizer)
  {
    this.logger = logger;
    this.scriptService = scriptService;
    this.sessionExecutor = sessionExecutor;
    this.compileService = compileService;
    this.localizer = localizer;

    // Each option applies only when set, otherwise the default stays; for example, with no options
    // the delay remains 1000.
    if (options.Value.DelaySignalsWorkerMilliseconds.HasValue)
    {
      DelaySignalsWorkerMilliseconds = options.Value.DelaySignalsWorkerMilliseconds.Value;
    }
        
    if (options.Value.StopTimeoutMilliseconds.HasValue)
    {
      StopTimeoutMilliseconds = options.Value.StopTimeoutMilliseconds.Value;
    }

    if (options.Value.StartTimeoutMilliseconds.HasValue)
    {
      StartTimeoutMilliseconds = options.Value.StartTimeoutMilliseconds.Value;
    }

    assembliesForCompilation = Signals2ScriptService.GetCurrentAssembliesExcepSignalsAssemblies();
  }
  #endregion

  public async Task InitializeAsync()
  {
    try
    {
      // Common scripts are built first, so handlers compiled while being switched on during
      // startup record the current common assembly number. Triggers come last, and their step
      // starts the queue worker.
      await InitializeCommonScriptsAsync();
      await InitializeHandlersAsync();
      await InitializeTriggersAsync();
    }
    catch (Exception e)
    {
      logger.LogError(e, "Error");
      throw;
    }
  }
  
  public async Task StartAsync(long id, Signals2Type type)
  {
    // The id's semaphore is held across the whole switch, so a start cannot overlap a stop,
    // compile or update of the same id.
    await SemaphoreSlimWaitAsync(id);

    try
    {
      switch (type)
      {
        case Signals2Type.Handler:
          
          var handler = GetHandlerItem(id);
          if (handler == null)
            throw new Exception(localizer.Translate("handlerNotFoundException", id));

          await SwitchOnHandlerAsync(handler);
          
          break;
        
        case Signals2Type.Trigger:
          
          var trigger = GetTriggerItem(id);
          if (trigger == null)
            throw new Exception(localizer.Translate("triggerNotFoundException", id));

          await StartTriggerAsync(trigger);

          break;
        
        case Signals2Type.CommonScript:
          
          var common = GetCommonScriptItem(id);
          if (common == null)
            throw new Exception(localizer.Translate("commonScriptNotFoundException", id));

          // Starting a common script only marks it in use and asks for a rebuild; nothing is
          // compiled here.
          SwitchOnCommonScript(common);

          break;
      }
    }
    catch (Exception e)
    {
      logger.LogError(e, "Signals 2.0 script {id} failed to start", id);
      var message = e.Message;
      // An exception carrying a non-empty string under Data["Key"] is localized with the objects
      // in Data["Params"], or with no arguments if there are none. Otherwise its raw message is
      // used, and either way it is wrapped in the "failed to start" text.
      if (e.Data["Key"] is string key && !string.IsNullOrEmpty(key))
      {
        var p = e.Data["Params"] as object[] ?? Array.Empty<object>();
        message = localizer.Translate(key, p);
      }
      throw new Exception(localizer.Translate("scriptFailedToStart0Exception", message));
    }
    finally
    {
      SemaphoreSlimRelease(id);
    }
  }

  public async Task StopAsync(long id, Signals2Type type)
  {
    // Cancellation is requested before waiting for the semaphore, since a running handler keeps
    // its own semaphore until its run ends.
    CancelHandlers(id, type);

    await SemaphoreSlimWaitAsync(id);

    try
    {
      switch (type)
      {
        case Signals2Type.Handler:

          var handler = GetHandlerItem(id);
          if (handler == null)
            throw new Exception(localizer.Translate("handlerNotFoundException", id));

          SwitchOffHandler(handler);
          
          break;
        
        case Signals2Type.Trigger:

          var trigger = GetTriggerItem(id);
          if (trigger == null)
            throw new Exception(localizer.Translate("triggerNotFoundException", id));
          // A trigger that is not working is left as it is, without error.
          if(trigger.State.IsWork)
            await StopTriggerAsync(trigger);
          
          break;
        
        case Signals2Type.CommonScript:
          
          var common = GetCommonScriptItem(id);
          if (common == null)
            throw new Exception(localizer.Translate("commonScriptNotFoundException", id));

          SwitchOffCommonScript(common);
          
          break;
      }
    }
    catch (Exception e)
    {
      logger.LogError(e, "Signals 2.0 script {id} failed to stop", id);
      throw new Exception(localizer.Translate("scriptFailedToStop0Exception", e.Message));
    }
    finally
    {
      SemaphoreSlimRelease(id);
    }
  }

  private void CancelHandlers(long id, Signals2Type type)
  {
    // For a trigger, only bound handlers whose ActivatedBy equals this trigger id are cancelled;
    // runs started by other triggers continue.
    if (type == Signals2Type.Trigger)
    {
      var trigger = GetTriggerItem(id);
      if (trigger != null)
      {
        ((Signals2TriggerDto)trigger.Dto).Handlers.ForEach(handlerId =>
        {
          var handler = GetHandlerItem(handlerId);
          if (handler?.ActivatedBy == id)
            handler.Cancel();
        });
      }
    }
    if (type == Signals2Type.Handler)
    {
      var handler = GetHandlerItem(id);
      handler?.Cancel();
    }
  }

  private async Task PreStartAsync(Signals2Item item)
  {
    // An item already working is refused. An uncompiled item is compiled first, but NeedRecompile
    // is not checked here.
    if (item.State.IsWork)
      throw new Exception("already worked");

    if (!item.State.IsCompile)
    {
      await CompileAsync(item);
    }
  }

  public async Task CompileAsync(long id, Signals2Type type) 
  {
    var success = false;

    await SemaphoreSlimWaitAsync(id);

    try
    {
      var item = Get(id, type);
      if (item == null)
        throw new Exception("not found");
      // Compiling on demand is allowed only while the item is stopped.
      if(item.State.IsWork)
        throw new Exception("for only not worked");

      await CompileAsync(item);
      success = true;
      return;
    }
    catch (Exception e)
    {
      logger.LogError(e, "Error");
      throw;
    }
    finally
    {
      SemaphoreSlimRelease(id);

      // Runs after the semaphore is released; the exception itself was already rethrown.
      if (!success)
      {
        logger.LogError($"{id} not compiled");
      }
    }
  }

  private async Task CompileAsync(Signals2Item item)
  {
    try
    {
      // The script text is UTF-8 encoded and turned into an instance keyed by the item id.
      var script = Encoding.UTF8.GetBytes(item.Dto.Script.ScriptText!);
      var i = await scriptService.CreateInstanceAsync<ISignals2ScriptBase>(script, item.Dto.Id!.Value);
          
      item.Script = i;
      item.State.IsCompile = true;
      // Records the common build this instance was compiled against.
      item.State.CommonAssemblyNumber = StateCommonScripts.CommonAssemblyNumber;
      item.State.NeedRecompile = false;
      item.SetState(Signals2State.Ok);
    }
    catch (Exception e)
    {
      logger.LogError(e, "Error");
      // On failure Script keeps its previous value, the state becomes ErrorCompile and the
      // exception is rethrown to the caller.
      item.State.IsCompile = false;
      item.State.CommonAssemblyNumber = null;
      item.SetState(Signals2State.ErrorCompile, e);
      throw;
    }
  }

  public IEnumerable<Signals2GeneralDto> GetItems(Signals2Type type)
  {
    // An unrecognized type gives null, not an empty sequence.
    return type switch
    {
      Signals2Type.Handler => GetHandlerItems(),
      Signals2Type.Trigger => GetTriggerItems(),
      Signals2Type.CommonScript => GetCommonScriptItems(),
      _ => null
    };
  }
  
  public Signals2GeneralDto GetItem(long id, Signals2Type type)
  {
    // Reads under the id's semaphore and returns null for an unknown id.
    SemaphoreSlimWait(id);
    try
    {
      var item = Get(id, type);

      return ItemToDto(item, type);
    }
    finally
    {
      SemaphoreSlimRelease(id);
    }
  }

  private Signals2Item Get(long id, Signals2Type type)
  {
    Signals2Item item = null;
    switch (type)
    {
      case Signals2Type.Handler:
        item = GetHandlerItem(id);
        break;
      case Signals2Type.Trigger:
        item = GetTriggerItem(id);
        break;
      case Signals2Type.CommonScript:
        item = GetCommonScriptItem(id);
        break;
    }

    return item;
  }

  private Signals2GeneralDto ItemToDto(Signals2Item item, Signals2Type type)
  {
    if (item == null)
      return null;
    
    Signals2GeneralDto dto = null;
    switch (type)
    {
      case Signals2Type.Handler:
        dto = new Signals2GeneralDto((Signals2HandlerDto)item.Dto)
        {
          State = item.State
        };
        break;
      
      case Signals2Type.Trigger:
        dto = new Signals2GeneralDto((Signals2TriggerDto)item.Dto)
        {
          State = item.State
        };
        break;
      
      case Signals2Type.CommonScript:
        dto = new Signals2GeneralDto((Signals2CommonDto)item.Dto)
        {
          State = item.State
        };
        break;
    }

    return dto;  
  }
  
  public bool IsWork(long id, Signals2Type type)
  {
    // Read without the semaphore; an unknown id counts as not working.
    var state = Get(id,type)?.State;

    if (state == null)
      return false;
    return state.IsWork;
  }
  
  public async Task DeleteAsync(long id, Signals2Type type)
  {
    var success = false;

    // Stopping first throws for an unknown id, so removal is reached only for an existing item. A
    // removal that reports false is logged and turned into a "not removed" exception after the
    // semaphore is released.
    await StopAsync(id, type);
    
    await SemaphoreSlimWaitAsync(id);

    try
    {
      switch (type)
      {
        case Signals2Type.Trigger :
          success = TryRemoveTrigger(id);
          break;
        
        case Signals2Type.Handler :
          success = TryRemoveHandler(id);
          break;
        
        case Signals2Type.CommonScript :
          success = TryRemoveCommonScript(id);
          
          break;
      }
    }
    catch (Exception e)
    {
      logger.LogError(e, "Error");
      throw;
    }
    finally
    {
      SemaphoreSlimRelease(id);

      if (!success)
      {
        logger.LogError($"{id} not removed");
        throw new Exception("not removed");
      }
    }
  }

  public async Task<Signals2GeneralDto> AddOrUpdateAsync(long id, Signals2Type type)
  {
    // Only an existing item is locked: a new id has no semaphore until Add creates it, and
    // isLocked keeps the release below from running for it.
    var item = Get(id, type);
    var isLocked = item != null;

    if (isLocked)
      await SemaphoreSlimWaitAsync(id);

    try
    {
      // Looked up again after the wait, since the item may have changed meanwhile.
      item = Get(id, type);
      
      var isWork = item?.State?.IsWork == true;
      // Only a trigger or common script that was compiled and stopped is recompiled right away.
      // For example, a compiled stopped trigger has its Script and IsCompile cleared by Update,
      // and is compiled again just below. Handlers are left to the switch logic that follows.
      var needCompile = !isWork && item?.State?.IsCompile == true && type != Signals2Type.Handler;
      
      switch (type)
      {
        case Signals2Type.Trigger: 
          item = AddOrUpdateTrigger(id);
          break;

        case Signals2Type.Handler: 
          item = AddOrUpdateHandler(id);
          break;
        
        case Signals2Type.CommonScript: 
          item = AddOrUpdateCommonScript(id);
          break;
      }

      if (needCompile)
      {
        await CompileAsync(item);
      }

      // A handler's stored IsSwitch is compared with whether it was working before the update. If
      // it was stopped and IsSwitch is now true, SwitchOnHandlerAsync compiles it and marks it
      // working; the reverse switches it off.
      if (item.Dto is Signals2HandlerDto handlerDto && handlerDto.IsSwitch != isWork)
      {
        if (handlerDto.IsSwitch)
        {
          await SwitchOnHandlerAsync(item);
        }
        else
        {
          SwitchOffHandler(item);
        }
      }
    }
    catch (Exception e)
    {
      logger.LogError(e, "Error");
      throw;
    }
    finally
    {
      if (isLocked)
        SemaphoreSlimRelease(id);
    }

    // The DTO is built after the semaphore is released.
    return ItemToDto(item, type);
  }

  private async Task SemaphoreSlimWaitAsync(long id)
  {
    // With no semaphore for the id there is nothing to wait on; SemaphoreSlimRelease below behaves
    // the same way.
    if (ScriptSemaphoreSlims.TryGetValue(id, out var semaphore))
    {
      await semaphore.WaitAsync();
    }
  }
  
  private void SemaphoreSlimWait(long id)
  {
    if (ScriptSemaphoreSlims.TryGetValue(id, out var semaphore))
    {
      semaphore.Wait();
    }
  }
  
  private void SemaphoreSlimRelease(long id)
  {
    if (ScriptSemaphoreSlims.TryGetValue(id, out var semaphore))
    {
      semaphore.Release();
    }
  }

  public async Task ReCompileCommonScriptsAsync()
  {
    // Rebuilds the common scripts and hands the result to the script service; on success
    // NeedRecompile is cleared.
    await InitScriptServiceAsync();
  }

  public void Dispose()
  {
    // The token is cancelled first to stop the queue worker, then scripts, semaphores and finally
    // the token source itself are disposed.
    Cts?.Cancel();

    DisposeTriggers();
    DisposeHandlers();
    DisposeCommonScripts();

    foreach (var kvp in ScriptSemaphoreSlims)
    {
      kvp.Value.Dispose();
    }

    Cts?.Dispose();
  }
}
