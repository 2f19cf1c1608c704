/*
 * Keeps both work center caches, one keyed by id and one by driver identifier, in step with
 * Equipment entities. It reacts to a removal and to changes of DriverIdentifier or
 * EnableRealTimeValidation, because those are the values a cached WorkCenterItem holds.
 * Invalidation is deferred through the after-transaction executor, so the keys are read from the
 * entity first and only these copies go into the deferred work.
 */
using Lanlafen.Orm.Model;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.DORSANEX;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.DORSANEX.Host.IndicatorValidation;

public class WorkCenterCacheWatcher : IRemovingWatcher<Equipment>, IPropertyChangeWatcher<Equipment>
{
    /// <inheritdoc />
    public void OnEntityRemoving(Equipment entity)
    {
        // The ids are read now, because the entity may no longer be usable once the deferred
        // callback runs.
        var workCenterId = entity.Id;
        var driverIdentifier = entity.DriverIdentifier;

        _afterTransactionExecutor.Execute(_ =>
        {
            _workCenterByIdCache.Invalidate(workCenterId);
            _workCenterByDriverIdentifierCache.Invalidate(driverIdentifier);
        });
    }

    /// <inheritdoc />
    public void OnEntityPropertyChanged(Equipment entity, FieldInfo fieldInfo, object oldValue, object newValue)
    {
        // Changes to any other field leave the cached items unchanged, so nothing is invalidated.
        if (fieldInfo.Name is not nameof(Equipment.DriverIdentifier) and not nameof(Equipment.EnableRealTimeValidation))
        {
            return;
        }

        var workCenterId = entity.Id;
        // This is the value after the change. The entry under the old identifier is
        // invalidated as well.
        var driverIdentifier = entity.DriverIdentifier;
        // If oldValue is not of the identifier's type, for example null, the current identifier is
        // used again, and that key is simply invalidated twice.
        var oldDriverIdentifier = fieldInfo.Name == nameof(Equipment.DriverIdentifier)
            ? ValueOrFallback(oldValue, driverIdentifier)
            : driverIdentifier;

        _afterTransactionExecutor.Execute(_ =>
        {
            _workCenterByIdCache.Invalidate(workCenterId);
            _workCenterByDriverIdentifierCache.Invalidate(driverIdentifier);
            _workCenterByDriverIdentifierCache.Invalidate(oldDriverIdentifier);
        });
    }

    /// <summary>
    /// Returns value when it is a T, and returns fallback for null or for a value of any other
    /// type.
    /// </summary>
    private static T ValueOrFallback<T>(object value, T fallback) => value is T typed ? typed : fallback;

    public WorkCenterCacheWatcher(
        IAfterTransactionExecutor afterTransactionExecutor,
        WorkCenterByIdCache workCenterByIdCache,
        WorkCenterByDriverIdentifierCache workCenterByDriverIdentifierCache)
    {
        _afterTransactionExecutor = afterTransactionExecutor;
        _workCenterByIdCache = workCenterByIdCache;
        _workCenterByDriverIdentifierCache = workCenterByDriverIdentifierCache;
    }

    private readonly IAfterTransactionExecutor _afterTransactionExecutor;
    private readonly WorkCenterByIdCache _workCenterByIdCache;
    private readonly WorkCenterByDriverIdentifierCache _workCenterByDriverIdentifierCache;
}
