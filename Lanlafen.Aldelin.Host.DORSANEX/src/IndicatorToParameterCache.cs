/*
 * Builds and caches, per indicator, work center, control program version and optional subprogram,
 * the threshold items that apply to the parameters linked to that indicator. Get checks the cache
 * under a read lock; on a miss it takes the write lock, checks again and calls InitializeInternal
 * inside the system session executor to build the entry. A build finds the linked parameter ids,
 * loads their threshold rows split into plain values and redefinitions, then layers plain values,
 * redefinitions without a work center and redefinitions for the requested work center, keyed by
 * threshold descriptor id. The Invalidate methods drop all entries, or those matching an indicator
 * or a program version.
 */
using System.Linq.Expressions;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Security;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class IndicatorToParameterCache(ISystemSessionExecutor systemSessionExecutor, ThresholdDescriptorCache thresholdDescriptorCache) {
    /// <summary>
    /// Guards the cache dictionary, which is not thread-safe; every read and write of it happens
    /// while this lock is held.
    /// </summary>
    private readonly ReaderWriterLockSlim cacheLock = new();
    private readonly Dictionary<IndicatorToParameterCacheKey, ThresholdItem[]> cache = [];

    /// <summary>
    /// Adds to the cache without taking the lock itself, so it must only run while Get holds the
    /// write lock. When no threshold rows are found nothing is stored, so Get returns an empty
    /// array and the next call for the same key runs the queries again.
    /// </summary>
    private void InitializeInternal(long indicatorId, long workCenterId, long controlProgramVersionId, long? subprogramId) {
        systemSessionExecutor.Execute(() => {
            var parameterIds = !subprogramId.HasValue
                ? GetLinkedToProgramParameterIds(indicatorId, controlProgramVersionId)
                : GetLinkedToSubprogramParameterIds(indicatorId, controlProgramVersionId, subprogramId.Value);

            var parameterThresholdItems = GetParameterThresholdItems(parameterIds, controlProgramVersionId, subprogramId);
            if (parameterThresholdItems.Length == 0) {
                return;
            }

            var thresholds = GetThresholds(workCenterId, parameterThresholdItems);

            // Descriptors that no parameter supplied are added with a null parameter id and a null
            // value, so a built entry holds one item for each descriptor returned by the query.
            foreach (var (thresholdDescriptorId, type, tolerantValue) in GetAllThresholdDescriptors()) {
                if (!thresholds.ContainsKey(thresholdDescriptorId)) {
                    thresholds.Add(
                        thresholdDescriptorId,
                        new(null, thresholdDescriptorId, type, tolerantValue, null));
                }
            }

            var key = new IndicatorToParameterCacheKey(indicatorId, workCenterId, controlProgramVersionId, subprogramId);
            // The key is absent here because Get checked it under the same write lock, so TryAdd
            // always adds.
            cache.TryAdd(key, [.. thresholds.Values]);
        });
    }

    /// <summary>
    /// Collects ids of parameters in sets linked to the given version, only while that version is
    /// active, and only for parameters linked to the indicator. A parameter found through several
    /// sets appears more than once, which does not affect the later Contains filter.
    /// </summary>
    private static long[] GetLinkedToProgramParameterIds(long indicatorId, long controlProgramVersionId) =>
        Query.All<VersionOfControlProgramToParametersSetLink>()
        .Where(link => link.VersionOfControlProgram.Id == controlProgramVersionId && link.VersionOfControlProgram.VersionStatus == Status.Active)
        .SelectMany(link => link.ParametersSet.Parameters)
        .SelectMany(parameter => parameter.LinkedIndicators.Where(indicator => indicator.Id == indicatorId).Select(indicator => parameter.Id))
        .ToArray();

    /// <summary>
    /// Same as the program-level lookup, but through sets linked to the given subprogram within the
    /// given active version.
    /// </summary>
    private static long[] GetLinkedToSubprogramParameterIds(long indicatorId, long controlProgramVersionId, long subprogramId) =>
        Query.All<SubprogramToParametersSetLink>()
        .Where(link => link.SubprogramLink.VersionOfControlProgram.Id == controlProgramVersionId
            && link.SubprogramLink.VersionOfControlProgram.VersionStatus == Status.Active
            && link.SubprogramLink.Subprogram.Id == subprogramId)
        .SelectMany(link => link.ParametersSet.Parameters)
        .SelectMany(parameter => parameter.LinkedIndicators.Where(indicator => indicator.Id == indicatorId).Select(indicator => parameter.Id))
        .ToArray();

    /// <summary>
    /// A row with no Redefinition is a plain value. A redefinition takes its version id from the
    /// version link when present, otherwise from the subprogram link. Only redefinitions whose
    /// version and subprogram ids match the request are kept. After ToArray, rows are grouped in
    /// memory per parameter into plain values and redefinitions, and parameters without rows
    /// produce no group.
    /// </summary>
    private static ParameterThresholdItemInternal[] GetParameterThresholdItems(
            long[] parameterIds, long controlProgramVersionId, long? subprogramId) => Query.All<ParameterThreshold>()
        .Where(threshold => parameterIds.Contains(threshold.Parameter.Id))
        .Select(threshold => new {
            ParameterId = threshold.Parameter.Id,
            ThresholdDescriptorId = threshold.ThresholdDescriptor.Id,
            threshold.Value,
            Redefined = threshold.Redefinition != null,
            ControlProgramVersionId = threshold.Redefinition != null
                ? (long?)(threshold.Redefinition.ControlProgramVersionLink != null
                    ? threshold.Redefinition.ControlProgramVersionLink.VersionOfControlProgram.Id
                    : threshold.Redefinition.SubprogramLink.SubprogramLink.VersionOfControlProgram.Id)
                : (long?)null,
            SubprogramId = threshold.Redefinition != null
                ? (long?)threshold.Redefinition.SubprogramLink.SubprogramLink.Subprogram.Id
                : (long?)null,
            WorkCenterId = threshold.Redefinition != null
                ? threshold.Redefinition.WorkCenter.Id
                : (long?)null
        })
        .Where(item => !item.Redefined || (item.ControlProgramVersionId == controlProgramVersionId && item.SubprogramId == subprogramId))
        .Select(item => new {
            item.ParameterId,
            item.ThresholdDescriptorId,
            item.Value,
            item.Redefined,
            item.WorkCenterId
        })
        .ToArray()
        .GroupBy(thresholdItem => thresholdItem.ParameterId)
        .Select(group => new ParameterThresholdItemInternal(
                group.Key,
                [.. group
                    .Where(thresholdItem => !thresholdItem.Redefined)
                    .Select(thresholdItem => new ThresholdItemInternal(thresholdItem.ThresholdDescriptorId, thresholdItem.Value))],
                [.. group
                    .Where(thresholdItem => thresholdItem.Redefined)
                    .Select(thresholdItem => new RedefinitionItemInternal(thresholdItem.WorkCenterId, new(thresholdItem.ThresholdDescriptorId, thresholdItem.Value)))]))
        .ToArray();

    /// <summary>
    /// The order sets precedence, as each later step replaces earlier values per descriptor.
    /// Example with an Upper descriptor: plain values 10 and 8 give 8, a redefinition without a
    /// work center of 12 then replaces it with 12, and a redefinition of 15 for this work center
    /// ends with 15.
    /// </summary>
    private Dictionary<long, ThresholdItem> GetThresholds(long workCenterId, ParameterThresholdItemInternal[] parameterThresholds) {
        var thresholds = new Dictionary<long, ThresholdItem>();
        ApplyCommonThresholds(thresholds, parameterThresholds);
        ApplyRedefinitions(thresholds, parameterThresholds);
        ApplyRedefinitionsOnWorkCenter(workCenterId, thresholds, parameterThresholds);
        return thresholds;
    }

    private void ApplyCommonThresholds(Dictionary<long, ThresholdItem> thresholds, ParameterThresholdItemInternal[] parameterThresholds) {
        foreach (var (parameterId, parameterThreshold, _) in parameterThresholds) {
            foreach (var (thresholdDescriptorId, value) in parameterThreshold) {
                ApplyThreshold(thresholds, parameterId, thresholdDescriptorId, value);
            }
        }
    }

    /// <summary>
    /// Redefinitions are first merged among themselves through ApplyThreshold, keeping the tightest
    /// per descriptor, then overwrite the plain entry whatever its value, so a redefinition can
    /// loosen a threshold.
    /// </summary>
    private void ApplyRedefinitions(Dictionary<long, ThresholdItem> thresholds, ParameterThresholdItemInternal[] parameterThresholds) {
        var redefinitions = new Dictionary<long, ThresholdItem>();

        foreach (var (parameterId, _, parameterRedefinitions) in parameterThresholds) {
            foreach (var (_, (thresholdDescriptorId, value)) in parameterRedefinitions.Where(item => item.WorkCenterId is null)) {
                ApplyThreshold(redefinitions, parameterId, thresholdDescriptorId, value);
            }
        }

        foreach (var redefinition in redefinitions) {
            if (!thresholds.ContainsKey(redefinition.Key)) {
                thresholds.Add(redefinition.Key, redefinition.Value);
            }
            else {
                thresholds[redefinition.Key] = redefinition.Value;
            }
        }
    }

    /// <summary>
    /// Runs last, so a redefinition for the requested work center overrides both plain values and
    /// redefinitions without a work center for the same descriptor.
    /// </summary>
    private void ApplyRedefinitionsOnWorkCenter(
            long workCenterId,
            Dictionary<long, ThresholdItem> thresholds,
            ParameterThresholdItemInternal[] parameterThresholds) {
        var redefinitions = new Dictionary<long, ThresholdItem>();

        foreach (var (parameterId, _, parameterRedefinitions) in parameterThresholds) {
            foreach (var (_, (thresholdDescriptorId, value)) in parameterRedefinitions.Where(item => item.WorkCenterId == workCenterId)) {
                ApplyThreshold(redefinitions, parameterId, thresholdDescriptorId, value);
            }
        }

        foreach (var redefinition in redefinitions) {
            if (!thresholds.ContainsKey(redefinition.Key)) {
                thresholds.Add(redefinition.Key, redefinition.Value);
            }
            else {
                thresholds[redefinition.Key] = redefinition.Value;
            }
        }
    }

    /// <summary>
    /// Merges one value into the per-descriptor map. Descriptors missing from the descriptor cache
    /// are skipped. The first value seen is stored even when null; a later null never replaces
    /// anything, and a stored null is replaced by any value. Otherwise Upper keeps the smaller
    /// value and Lower the larger, e.g. Lower 3 then 5 keeps 5; other types keep the first value.
    /// The stored parameter id is the one that supplied the kept value.
    /// </summary>
    private void ApplyThreshold(Dictionary<long, ThresholdItem> thresholds, long parameterId, long thresholdDescriptorId, decimal? newValue) {
        var thresholdDescriptorSettings = thresholdDescriptorCache.Get(thresholdDescriptorId);
        if (thresholdDescriptorSettings == null) {
            return;
        }

        var type = thresholdDescriptorSettings.Type;
        var tolerantValue = thresholdDescriptorSettings.TolerantValue;

        if (!thresholds.TryGetValue(thresholdDescriptorId, out var currentValue)) {
            thresholds.Add(thresholdDescriptorId, new ThresholdItem(parameterId, thresholdDescriptorId, type, tolerantValue, newValue));
        }
        else {
            if (newValue == null) {
                return;
            }

            if (currentValue.Value == null) {
                thresholds[thresholdDescriptorId] = new(parameterId, thresholdDescriptorId, type, tolerantValue, newValue);
            }
            else {
                switch (type) {
                    case ThresholdType.Upper:
                        if (newValue < currentValue.Value) {
                            thresholds[thresholdDescriptorId] = new(parameterId, thresholdDescriptorId, type, tolerantValue, newValue);
                        }
                        break;
                    case ThresholdType.Lower:
                        if (newValue > currentValue.Value) {
                            thresholds[thresholdDescriptorId] = new(parameterId, thresholdDescriptorId, type, tolerantValue, newValue);
                        }
                        break;
                }
            }
        }
    }

    /// <summary>
    /// The query projects to an anonymous type and AsEnumerable moves the tuple building into
    /// memory.
    /// </summary>
    private static (long Id, ThresholdType Type, bool TolerantValue)[] GetAllThresholdDescriptors()
        => Query.All<ThresholdDescriptor>()
        .Select(thresholdDescriptor => new { thresholdDescriptor.Id, thresholdDescriptor.Type, thresholdDescriptor.TolerantValue })
        .AsEnumerable()
        .Select(item => (item.Id, item.Type, item.TolerantValue))
        .ToArray();

    /// <summary>
    /// Looks up under the read lock first so concurrent hits do not block each other.
    /// </summary>
    public ThresholdItem[] Get(long indicatorId, long workCenterId, long controlProgramVersionId, long? subprogramId) {
        var key = new IndicatorToParameterCacheKey(indicatorId, workCenterId, controlProgramVersionId, subprogramId);
        cacheLock.EnterReadLock();
        try {
            if (cache.TryGetValue(key, out var thresholdItems)) {
                return thresholdItems ?? [];
            }
        }
        finally {
            cacheLock.ExitReadLock();
        }

        // Checked again under the write lock because another thread may have built the entry after
        // the read lock was released. The database queries run while this lock is held, so all
        // other callers wait until the build finishes.
        cacheLock.EnterWriteLock();
        try {
            if (!cache.TryGetValue(key, out var thresholdItems)) {
                InitializeInternal(indicatorId, workCenterId, controlProgramVersionId, subprogramId);
                cache.TryGetValue(key, out thresholdItems);
            }
            return thresholdItems ?? [];
        }
        finally {
            cacheLock.ExitWriteLock();
        }
    }

    /// <summary>
    /// Drops every entry; the next Get for any key rebuilds it from the database.
    /// </summary>
    public void Invalidate() {
        cacheLock.EnterWriteLock();
        try {
            cache.Clear();
        }
        finally {
            cacheLock.ExitWriteLock();
        }
    }

    public void InvalidateByIndicatorId(long indicatorId) {
        cacheLock.EnterWriteLock();
        try {
            // The matching keys are copied with ToArray first, since removing from the dictionary
            // while enumerating its Keys would throw.
            foreach (var key in cache.Keys.Where(key => key.IndicatorId == indicatorId).ToArray()) {
                cache.Remove(key);
            }
        }
        finally {
            cacheLock.ExitWriteLock();
        }
    }

    /// <summary>
    /// Removes every entry built for the given program version, whatever its indicator, work center
    /// or subprogram.
    /// </summary>
    public void InvalidateByControlProgramVersionId(long controlProgramVersionId) {
        cacheLock.EnterWriteLock();
        try {
            foreach (var key in cache.Keys.Where(key => key.ControlProgramVersionId == controlProgramVersionId).ToArray()) {
                cache.Remove(key);
            }
        }
        finally {
            cacheLock.ExitWriteLock();
        }
    }

    /// <summary>
    /// One parameter's plain threshold values and its redefinitions, grouped from the threshold
    /// rows.
    /// </summary>
    private record ParameterThresholdItemInternal(
        long ParameterId,
        ThresholdItemInternal[] Thresholds,
        RedefinitionItemInternal[] Redefinitions);

    private record ThresholdItemInternal(
        long ThresholdDescriptorId,
        decimal? Value);

    /// <summary>
    /// A null work center id marks a redefinition applied for every work center; otherwise it
    /// applies only when it equals the requested work center.
    /// </summary>
    private record RedefinitionItemInternal(
        long? WorkCenterId,
        ThresholdItemInternal Value);
}
