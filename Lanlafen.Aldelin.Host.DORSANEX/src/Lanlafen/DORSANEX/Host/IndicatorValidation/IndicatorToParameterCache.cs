/*
 * Caches threshold arrays per indicator, work center, control program version and optional
 * subprogram, and drops entries when related data changes. A missing entry is computed by the
 * factory's EvaluateThresholds. Get returns an empty array instead of null. The watcher reacts to
 * indicator removal, threshold creation and removal, threshold Value changes and version status
 * changes. Each of these defers its invalidation through the after-transaction executor.
 */
using System.Linq;
using DORSANEX.Core;
using DORSANEX.Core.DependencyInjection;
using DORSANEX.Core.DO.Context;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Lanlafen.Aldelin.Host.Base;
using Threshold = Lanlafen.Aldelin.Host.DORSANEX.ThresholdItem;

namespace Lanlafen.DORSANEX.Host.IndicatorValidation;

/// <summary>
/// Record struct equality compares all four fields, so a null SubprogramId and a concrete
/// subprogram id give distinct keys.
/// </summary>
public readonly record struct IndicatorToParameterCacheKey(
  long IndicatorId,
  long WorkCenterId,
  long ControlProgramVersionId,
  long? SubprogramId)
{
}

public class IndicatorToParameterCache(
  IndicatorToParameterFactory indicatorToParameterFactory) : NonBlockingCache<IndicatorToParameterCacheKey, Threshold[]>
{

  public Threshold[] Get(
    long indicatorId,
    long workCenterId,
    long controlProgramVersionId,
    long? subprogramId)
  {
    var key = new IndicatorToParameterCacheKey(
      indicatorId,
      workCenterId,
      controlProgramVersionId,
      subprogramId);

    // A null from the base cache becomes an empty array, so callers need no null check.
    return Get(key) ?? [];
  }

  public void InvalidateByIndicatorId(long indicatorId)
  {
    // Matches any key with this indicator id, across all work centers, versions and subprograms.
    Invalidate((key, _) => key.IndicatorId == indicatorId);
  }

  public void InvalidateByControlProgramVersionId(long controlProgramVersionId)
  {
    Invalidate((key, _) => key.ControlProgramVersionId == controlProgramVersionId);
  }

  protected override Threshold[] ValueFactory(IndicatorToParameterCacheKey cacheKey)
  {
    return indicatorToParameterFactory.EvaluateThresholds(
      cacheKey.IndicatorId,
      cacheKey.WorkCenterId,
      cacheKey.ControlProgramVersionId,
      cacheKey.SubprogramId);
  }
}

public class IndicatorToParameterCacheWatcher(
  Aldelin.Host.Security.IAfterTransactionExecutor afterTransactionExecutor,
  IndicatorToParameterCache indicatorToParameterCache,
  IInScopeExecutor<IDatabaseContext> dbContextExecutor) :
  IRemovingWatcher<Aldelin.Host.DORSANEX.Indicator>,
  IEntityWatcher<Aldelin.Host.DORSANEX.Indicator>,
  ICreateWatcher<Aldelin.Host.DORSANEX.ParameterThreshold>,
  IEntityWatcher<Aldelin.Host.DORSANEX.ParameterThreshold>,
  IRemovingWatcher<Aldelin.Host.DORSANEX.ParameterThreshold>,
  IPropertyChangeWatcher<Aldelin.Host.DORSANEX.ParameterThreshold>,
  IPropertyChangeWatcher<Aldelin.Host.DORSANEX.VersionOfControlProgram>,
  IEntityWatcher<Aldelin.Host.DORSANEX.VersionOfControlProgram>
{
  public void OnEntityRemoving(Aldelin.Host.DORSANEX.Indicator entity)
  {
    // Only the id is copied, so the deferred action holds a long rather than the entity being
    // removed.
    var indicatorId = entity.Id;
    afterTransactionExecutor.Execute(_ => indicatorToParameterCache.InvalidateByIndicatorId(indicatorId));
  }

  public void OnEntityCreate(Aldelin.Host.DORSANEX.ParameterThreshold entity)
  {
    var itemId = entity.Id;
    afterTransactionExecutor.Execute(_ => {
      dbContextExecutor.Execute(dbContext => {
        // The new threshold is looked up by id in a separate database scope once the transaction
        // work has run; if it is not found, nothing is invalidated.
        var item = dbContext.Session.Query.All<Aldelin.Host.DORSANEX.ParameterThreshold>().FirstOrDefault(item => item.Id == itemId);

        if (item is null) {
          return;
        }

        // ToArray materialises the linked indicator ids before any of them is invalidated.
        foreach (var indicatorId in item.Parameter.LinkedIndicators.Select(indicator => indicator.Id).ToArray()) {
          indicatorToParameterCache.InvalidateByIndicatorId(indicatorId);
        }
      });
    });
  }

  public void OnEntityRemoving(Aldelin.Host.DORSANEX.ParameterThreshold entity)
  {
    InvalidateBy(entity);
  }

  public void OnEntityPropertyChanged(
    Aldelin.Host.DORSANEX.ParameterThreshold entity, Orm.Model.FieldInfo fieldInfo, 
    object? oldValue, object? newValue)
  {
    // Only a change to Value leads to invalidation; other fields are ignored.
    if (fieldInfo.Name != nameof(Aldelin.Host.DORSANEX.ParameterThreshold.Value)) {
      return;
    }

    InvalidateBy(entity);
  }

  private void InvalidateBy(Aldelin.Host.DORSANEX.ParameterThreshold entity)
  {
    // Linked indicator ids are read now, while the entity is still reachable, and only those ids
    // go into the deferred action; with no links nothing is scheduled.
    var indicatorIds = entity.Parameter.LinkedIndicators.Select(indicator => indicator.Id).ToArray();

    if (indicatorIds.Length == 0) {
      return;
    }

    afterTransactionExecutor.Execute(_ => {
      foreach (var indicatorId in indicatorIds) {
        indicatorToParameterCache.InvalidateByIndicatorId(indicatorId);
      }
    });
  }
  
  public void OnEntityPropertyChanged(
    Aldelin.Host.DORSANEX.VersionOfControlProgram entity, Orm.Model.FieldInfo fieldInfo,
    object? oldValue, object? newValue)
  {
    // Only a VersionStatus change drops entries, and it drops every entry for that version
    // regardless of indicator or work center.
    if (fieldInfo.Name != nameof(Aldelin.Host.DORSANEX.VersionOfControlProgram.VersionStatus)) {
      return;
    }

    var controlProgramVersionId = entity.Id;
    afterTransactionExecutor.Execute(_ => {
      indicatorToParameterCache.InvalidateByControlProgramVersionId(controlProgramVersionId);
    });
  }
}
