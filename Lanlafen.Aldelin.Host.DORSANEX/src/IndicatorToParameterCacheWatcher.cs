/*
 * Keeps IndicatorToParameterCache current by invalidating entries when an indicator is removed, a
 * parameter threshold is created or removed or its Value changes, or a control program version's
 * VersionStatus changes. Each handler copies the ids it needs right away. It then runs the
 * invalidation through Session.Current.ExecuteAsyncAfterOutermostTransactionCompleted, so nothing
 * is cleared before the outermost transaction ends. For removals and Value changes, the linked
 * indicators are read from the entity still in memory. Creation instead loads the threshold again
 * inside its own repository scope once the transaction is over.
 */
using DORSANEX.Core.DependencyInjection;
using System.Linq;
using Lanlafen.Orm;
using Lanlafen.Orm.Model;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class IndicatorToParameterCacheWatcher
    : IRemovingWatcher<Indicator>
    , ICreateWatcher<ParameterThreshold>
    , IRemovingWatcher<ParameterThreshold>
    , IPropertyChangeWatcher<ParameterThreshold>
    , IPropertyChangeWatcher<VersionOfControlProgram>
{
    /// <summary>
    /// Shared cache that every handler invalidates; this watcher only removes entries and never
    /// fills them.
    /// </summary>
    private readonly IndicatorToParameterCache _indicatorToParameterCache;
    /// <summary>
    /// Gives scoped read access to thresholds after the session's transaction has ended, when the
    /// entity passed to OnEntityCreate is no longer used.
    /// </summary>
    private readonly IInScopeExecutor<IReadEntityRepository<ParameterThreshold>> _parameterThresholdRepositoryExecutor;

    public IndicatorToParameterCacheWatcher(
        IndicatorToParameterCache indicatorToParameterCache,
        IInScopeExecutor<IReadEntityRepository<ParameterThreshold>> parameterThresholdRepositoryExecutor)
    {
        _indicatorToParameterCache = indicatorToParameterCache;
        _parameterThresholdRepositoryExecutor = parameterThresholdRepositoryExecutor;
    }

    public void OnEntityRemoving(Indicator entity)
    {
        var indicatorId = entity.Id;

        Session.Current.ExecuteAsyncAfterOutermostTransactionCompleted(x =>
        {
            _indicatorToParameterCache.InvalidateByIndicatorId(indicatorId);
        });
    }

    public void OnEntityCreate(ParameterThreshold entity)
    {
        // Only the id is captured, because the deferred callback looks the threshold up again
        // instead of using the entity.
        var itemId = entity.Id;

        Session.Current.ExecuteAsyncAfterOutermostTransactionCompleted(x =>
        {
            _parameterThresholdRepositoryExecutor.Execute(repository =>
            {
                var parameterThreshold = repository.Get().FirstOrDefault(item => item.Id == itemId);

                // A threshold that cannot be found afterwards, for example one whose creation did
                // not persist, leaves the cache untouched.
                if (parameterThreshold is null)
                {
                    return;
                }

                var linkedIndicatorIds = parameterThreshold.Parameter.LinkedIndicators.Select(indicator => indicator.Id).ToArray();

                foreach (var indicatorId in linkedIndicatorIds)
                {
                    _indicatorToParameterCache.InvalidateByIndicatorId(indicatorId);
                }
            });
        });
    }

    public void OnEntityRemoving(ParameterThreshold entity)
    {
        InvalidateBy(entity);
    }

    public void OnEntityPropertyChanged(ParameterThreshold entity, FieldInfo fieldInfo, object oldValue, object newValue)
    {
        // Changes to any other threshold field leave the cached mapping as it is.
        if (fieldInfo.Name != nameof(ParameterThreshold.Value))
        {
            return;
        }

        InvalidateBy(entity);
    }

    public void OnEntityPropertyChanged(VersionOfControlProgram entity, FieldInfo fieldInfo, object oldValue, object newValue)
    {
        // Only a status change clears the version's entries; other version fields are ignored.
        if (fieldInfo.Name != nameof(VersionOfControlProgram.VersionStatus))
        {
            return;
        }

        var controlProgramVersionId = entity.Id;

        Session.Current.ExecuteAsyncAfterOutermostTransactionCompleted(x =>
        {
            _indicatorToParameterCache.InvalidateByControlProgramVersionId(controlProgramVersionId);
        });
    }

    private void InvalidateBy(ParameterThreshold entity)
    {
        // Linked indicator ids are collected now, before the transaction completes, so the
        // deferred callback does not touch the entity afterwards.
        var linkedIndicatorIds = entity.Parameter.LinkedIndicators.Select(indicator => indicator.Id).ToArray();

        // With no linked indicators there is nothing to clear, and no callback is scheduled.
        if (linkedIndicatorIds.Length == 0)
        {
            return;
        }

        Session.Current.ExecuteAsyncAfterOutermostTransactionCompleted(x =>
        {
            foreach (var indicatorId in linkedIndicatorIds)
            {
                _indicatorToParameterCache.InvalidateByIndicatorId(indicatorId);
            }
        });
    }
}
