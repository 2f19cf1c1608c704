/*
 * Loads the shared scripts from the database into CommonScripts and keeps that map in step when a
 * script is added, updated, removed or switched on and off. It also builds the in-use ones into
 * one assembly that the script service is given through InitCompileFileService. Changes only raise
 * StateCommonScripts.NeedRecompile under StateCommonScriptsLocker. The build itself runs in
 * CommonScriptsCompileAsync, reached through InitScriptServiceAsync at startup or on a recompile
 * request. A successful build increments CommonAssemblyNumber, cancels the handlers and flags
 * compiled triggers and handlers for recompilation. Afterwards the shared result is copied onto
 * each common script item.
 */
using System.Reflection;
using Microsoft.Extensions.Logging;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public partial class Signals2Scheduler
{
  private async Task InitializeCommonScriptsAsync()
  {
    // The entities are read into an array once, before any item is built.
    var items = Query.All<Signals2ScriptCommon>().ToArray();
    foreach (var entity in items)
    {
      // A record that fails to convert or to add is logged and skipped, so the rest are still
      // loaded and the build below still runs.
      try
      {
        var dto = new Signals2CommonDto(entity);
        Add(dto);
      }
      catch (Exception e)
      {
        logger.LogError(e, "Error");
      }
    }

    // The build runs after all records are added, so it includes every script marked in use.
    await InitScriptServiceAsync();
  }
  
  private IEnumerable<Signals2GeneralDto> GetCommonScriptItems()
  {
    // The sequence is lazy; each item becomes a DTO with its current state only when the caller
    // enumerates it.
    return CommonScripts.Select(x => ItemToDto(x.Value, Signals2Type.CommonScript));
  }
  
  private Signals2Item GetCommonScriptItem(long id)
  {
    // An unknown id leaves the out value at its default, so the caller gets null.
    CommonScripts.TryGetValue(id, out var type);
    return type;
  }

  private async Task InitScriptServiceAsync()
  {
    // The assembly is null when no script is in use or the build failed, and it is passed on as it
    // is.
    var assembly = await CommonScriptsCompileAsync();
    scriptService.InitCompileFileService(assembly);
  }

  private async Task<Assembly> CommonScriptsCompileAsync()
  {
    Assembly compiledAssembly = null;
    try
    {
      //Билдим общие на всю шину скрипты, чтобы можно было расширять весь скоуп
      var commonScripts = CommonScripts.Values
        .Where(x => ((Signals2CommonDto)x.Dto).IsUsing)
        .Select(x => x.Dto.Script.ScriptText)
        .ToArray();
      
      // With no script in use nothing is compiled and compiledAssembly stays null. The shared
      // state below is still set to Ok and the assembly number still advances.
      if (commonScripts != null && commonScripts.Any())
      {
        compiledAssembly = await compileService.CompileAsync(CommonTempFolder, commonScripts, assembliesForCompilation);
      }

      lock (StateCommonScriptsLocker)
      {
        StateCommonScripts.SetState(Signals2State.Ok);
        StateCommonScripts.IsCompile = true;
        StateCommonScripts.IsWork = true;
        // A null number becomes 1 and 3 becomes 4. CompileAsync copies this number onto each item
        // it compiles, recording which build that item was made with.
        StateCommonScripts.CommonAssemblyNumber = StateCommonScripts.CommonAssemblyNumber == null? 1: StateCommonScripts.CommonAssemblyNumber + 1;
        StateCommonScripts.NeedRecompile = false;
      }
      
      //Отменяем все обработчики, они требуют перезапуска т.г. перекомпиляции,
      //т.к. возможно "общая часть" произвела какие то обновления в классах их дочерних
      foreach (var item in Handlers)
      {
        // Cancel is called on every handler, working or not.
        item.Value.Cancel();
      }

      //Помечаем на перекомпиляцию все триггеры может быть какие-то сигналы хранят в себе данные о типах "общей части"
      foreach (var item in Triggers)
      {
        // Each item's own semaphore is taken, so the flag does not change while a start, stop or
        // compile holds that id. Only items already compiled are flagged, because an uncompiled
        // item will compile against the new build anyway.
        SemaphoreSlimWait(item.Key);
        try
        {
          if (item.Value.State.IsCompile)
          {
            item.Value.State.NeedRecompile = true;
          }
        }
        finally
        {
          SemaphoreSlimRelease(item.Key);
        }
      }

      //Помечаем на перекомпиляцию все обработчики может быть какие-то обработчики хранят в себе данные о типах "общей части"
      foreach (var item in Handlers)
      {
        SemaphoreSlimWait(item.Key);
        try
        {
          if (item.Value.State.IsCompile)
          {
            item.Value.State.NeedRecompile = true;
          }
        }
        finally
        {
          SemaphoreSlimRelease(item.Key);
        }
      }
    }
    catch (Exception e)
    {
      // This also catches a failure in the loops above after the state was set to Ok. The shared
      // state becomes ErrorCompile with IsCompile and IsWork cleared, while NeedRecompile keeps
      // whatever value it had.
      logger.LogError(e, "Error");
      lock (StateCommonScriptsLocker)
      {
        StateCommonScripts.SetState(Signals2State.ErrorCompile, e.Message);
        StateCommonScripts.IsCompile = false;
        StateCommonScripts.IsWork = false;
      }
    }

    // Runs after both success and failure. In-use items copy the shared IsCompile, IsWork and
    // state, and items not in use are marked neither compiled nor working, whatever the build did.
    foreach (var item in CommonScripts)
    {
      SemaphoreSlimWait(item.Key);
      try
      {
        if (((Signals2CommonDto)item.Value.Dto).IsUsing)
        {
          item.Value.State.IsCompile = StateCommonScripts.IsCompile;
          item.Value.State.IsWork = StateCommonScripts.IsWork;
          if (StateCommonScripts.State.HasValue)
          {
            item.Value.State.SetState(StateCommonScripts.State.Value, StateCommonScripts.StateInfo);
          }
        }
        else
        {
          item.Value.State.IsCompile = false;
          item.Value.State.IsWork = false;
        }
      }
      finally
      {
        SemaphoreSlimRelease(item.Key);
      }
    }
    // Null when nothing was in use or the build threw.
    return compiledAssembly;
  }

  private Signals2Item AddOrUpdateCommonScript(long id)
  {
    // The DTO is always rebuilt from the stored entity, for a new id and for a known one.
    var dto = new Signals2CommonDto(Query.Single<Signals2ScriptCommon>(id));
    
    var item = GetCommonScriptItem(id);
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
  
  private Signals2Item Add(Signals2CommonDto dto)
  {
    var item = new Signals2Item { Dto = dto };
    // A duplicate id throws "not added"; at startup this is caught and logged per record.
    if (!CommonScripts.TryAdd(dto.Id.Value, item))
    {
      throw new Exception("not added");
    }
    
    // TryAdd keeps an existing semaphore, so an id added again reuses it.
    ScriptSemaphoreSlims.TryAdd(dto.Id.Value, new SemaphoreSlim(1, 1));

    lock (StateCommonScriptsLocker)
    {
      // Only a script in use asks for a rebuild. Once NeedRecompile is true it stays true until a
      // successful build clears it.
      StateCommonScripts.NeedRecompile = StateCommonScripts.NeedRecompile || dto.IsUsing;
    }
    return item;
  }

  private void Update(Signals2Item item, Signals2CommonDto dto)
  {
    lock (StateCommonScriptsLocker)
    {
      // Any update asks for a rebuild, even for a script not in use. The DTO is replaced while
      // Script and State are left as they are.
      StateCommonScripts.NeedRecompile = true;
    }
    item.Dto = dto;
  }

  private bool TryRemoveCommonScript(long id)
  {
    // Only the item leaves CommonScripts; its semaphore stays in ScriptSemaphoreSlims.
    // NeedRecompile is raised only when something was removed.
    var result = CommonScripts.TryRemove(id, out _);
    if (result)
    {
      lock (StateCommonScriptsLocker)
      {
        StateCommonScripts.NeedRecompile = true;
      }
    }
    return result;
  }

  private void SwitchOnCommonScript(Signals2Item item)
  {
    // The flag is set on the entity and on the cached DTO. Nothing is rebuilt here, so the change
    // takes effect at the next ReCompileCommonScriptsAsync.
    var entity = Query.Single<Signals2ScriptCommon>(item.Dto.Id!);
    var dto = (Signals2CommonDto)item.Dto;
    
    entity.IsUsing = true;
    dto.IsUsing = true;

    lock (StateCommonScriptsLocker)
    {
      StateCommonScripts.NeedRecompile = true;
    }
  }

  private void SwitchOffCommonScript(Signals2Item item)
  {
    // Mirror of SwitchOnCommonScript. The script drops out of the in-use set at the next build,
    // which then marks it not compiled and not working.
    var entity = Query.Single<Signals2ScriptCommon>(item.Dto.Id!);
    var dto = (Signals2CommonDto)item.Dto;
    
    entity.IsUsing = false;
    dto.IsUsing = false;

    lock (StateCommonScriptsLocker)
    {
      StateCommonScripts.NeedRecompile = true;
    }
  }
  
  private void DisposeCommonScripts()
  {
    foreach (var item in CommonScripts.Values)
    {
      // Only the script instances are disposed and cleared; the items stay in CommonScripts.
      item.Script?.Dispose();
      item.Script = null;
    }
  }
}
