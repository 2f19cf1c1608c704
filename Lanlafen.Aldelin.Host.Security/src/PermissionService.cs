/*
 * Reads and writes permission values held as PermissionBase entities, found by numeric id or by
 * string PID, and keeps a per-PID cache of those values behind a ReaderWriterLockSlim. GetValue
 * serves cache hits and fills the cache from a query on a miss. TrySetValue and TryEdit validate
 * the new value, write it to the entity, and update the cache through afterTransactionExecutor.
 * GetUserPermissions walks a user's nested groups and returns the PIDs granted to any of them.
 */
using Lanlafen.Orm;
using DORSANEX.Core.Settings;

namespace Lanlafen.Aldelin.Host.Security;

public class PermissionService(IPermissionMapper mapper, IAfterTransactionExecutor afterTransactionExecutor) : IPermissionService
{
    private readonly IPermissionMapper mapper = mapper;
    private readonly IAfterTransactionExecutor afterTransactionExecutor = afterTransactionExecutor;
    private readonly ReaderWriterLockSlim cacheLock = new();
    /// <summary>
    /// Values are stored boxed, keyed by PID. A null value is never stored: UpdateInCache removes
    /// the key instead, so a permission whose value is null is queried again on each GetValue.
    /// </summary>
    private readonly Dictionary<string, object> permissionByPid = new();

    /// <summary>
    /// Throws InvalidOperationException when no permission has this id. SingleOrDefault also throws
    /// if more than one matches.
    /// </summary>
    private PermissionBase GetEntity(long id)
    {
        var permission = Query.All<PermissionBase>().SingleOrDefault(p => p.Id == id);
        if (permission is null)
        {
            throw new InvalidOperationException($"Permission id '{id}' was not found.");
        }

        return permission;
    }

    public T? Get<T>(long id)
    {
        PermissionBase entity = GetEntity(id);
        var result = mapper.Map<PermissionBase, T?>(entity);
        return result;
    }

    public T? GetValue<T>(string pid)
    {
        // Only one thread at a time can hold the upgradeable read lock, so cache misses are filled
        // one after another. Plain readers are not blocked. UpdateInCache enters the write lock
        // from inside this lock, which ReaderWriterLockSlim allows as an upgrade.
        cacheLock.EnterUpgradeableReadLock();
        try
        {
            if (permissionByPid.TryGetValue(pid, out var value))
            {
                // This is an unboxing cast, so T must match the stored type. For example, a cached
                // bool read with GetValue<int> throws InvalidCastException.
                return (T?)value;
            }

            var permission = Query.All<PermissionBase>().SingleOrDefault(p => p.PID == pid);
            if (permission is not null)
            {
                // Unknown permission kinds give null here, so the cache entry is removed and the
                // call returns default.
                var permissionValue = GetPermissionValue(permission);
                UpdateInCache(pid, permissionValue);
                return (T?)permissionValue;
            }

            throw new InvalidOperationException(
                $"Permission id '{pid}' was not found.");
        }
        finally
        {
            cacheLock.ExitUpgradeableReadLock();
        }
    }

    /// <summary>
    /// Expands group membership breadth-first, starting from the user. HashSet.Add returns false
    /// for an id already seen, so each group is queued once and cyclic nesting ends. For example,
    /// if the user is in A, A is in B and B is in A, the set becomes {user, A, B}.
    /// </summary>
    public IEnumerable<string?> GetUserPermissions(long userId)
    {
        var user = Query.All<Subject>().SingleOrDefault(s => s.Id == userId);
        HashSet<long> subjects = [user.Id];

        var nextChilds = new Queue<Subject>();
        nextChilds.Enqueue(user);

        while (nextChilds.Count > 0)
        {
            foreach (Group group in nextChilds.Dequeue().Groups)
            {
                if (subjects.Add(group.Id))
                {
                    nextChilds.Enqueue(group);
                }
            }
        }

        // Deferred query: it runs when enumerated, and it keeps every permission linked to the
        // user or to any group the user reaches transitively.
        return Query.All<SubjectPermission>()
            .Where(p => p.Subjects.Any(s => subjects.Contains(s.Id))).Select(p => p.PID);
    }

    /// <summary>
    /// Dispatches on the runtime model type. Each branch resolves the PID from model.Id, which
    /// throws if it is missing. It then calls InnerTrySetValue with T equal to that branch's value
    /// type, so the entity is viewed as the matching IPermissionValueProvider&lt;T&gt;. Other model
    /// types throw NotSupportedException carrying the type name.
    /// </summary>
    public bool TrySetValue(PermissionModel model, ISettingValidation? validator, out string? error)
    {
        switch (model)
        {
            case LogicalPermissionModel logicalModel:
            {
                var pid = GetEntity(model.Id).PID;
                var value = logicalModel.Value;

                return InnerTrySetValue(pid, value, validator, out error);
            }
            case NumericPermissionModel numericModel:
            {
                var pid = GetEntity(model.Id).PID;
                var value = numericModel.Value;

                return InnerTrySetValue(pid, value, validator, out error);
            }
            case TextPermissionModel textModel:
            {
                var pid = GetEntity(model.Id).PID;
                var value = textModel.Value;

                return InnerTrySetValue(pid, value, validator, out error);
            }
            case EnumPermissionModel enumModel:
            {
                var pid = GetEntity(model.Id).PID;
                var value = enumModel.Value;

                return InnerTrySetValue(pid, value, validator, out error);
            }
            default:
                throw new NotSupportedException(model.GetType().Name);
        }
    }

    private bool InnerTrySetValue<T>(string pid, T? value, ISettingValidation? validator, out string? error)
    {
        // With no validator the error is null. Null, empty and whitespace errors all count as
        // valid.
        error = validator?.GetError(value);

        if (string.IsNullOrWhiteSpace(error))
        {
            // The as-cast picks the value-provider view for T from the entity found by PID.
            var permission = Query.All<PermissionBase>().SingleOrDefault(p => p.PID == pid) as IPermissionValueProvider<T>;
            innerSetValue(permission, value);
        }

        var result = string.IsNullOrWhiteSpace(error);
        if (result)
        {
            /* обновляем кеш после коммита изменений в базу */
            afterTransactionExecutor.Execute(_ => UpdateInCache(pid, value));
        }

        return result;
    }

    /// <summary>
    /// Shared by InnerTrySetValue and TryEdit: it sets the value through the provider interface.
    /// </summary>
    private void innerSetValue<T, TP>(TP permission, T? value)
        where TP : IPermissionValueProvider<T>
    {
        permission.Value = value;
    }

    /// <summary>
    /// A non-null value adds or overwrites the entry. A null value drops the entry, so the next
    /// GetValue reloads it from the query.
    /// </summary>
    private void UpdateInCache(string pid, object? value)
    {
        cacheLock.EnterWriteLock();
        try
        {
            if (value is not null)
            {
                permissionByPid[pid] = value;
            }
            else
            {
                permissionByPid.Remove(pid);
            }
        }
        finally
        {
            cacheLock.ExitWriteLock();
        }
    }

    /// <summary>
    /// Unknown permission kinds give null, which UpdateInCache does not store.
    /// </summary>
    private object? GetPermissionValue(PermissionBase permission)
    {
        return permission switch
        {
            LogicalPermission logicalPermission => logicalPermission.Value,
            NumericPermission numericPermission => numericPermission.Value,
            TextPermission textPermission => textPermission.Value,
            EnumPermission enumPermission => enumPermission.Value,
            _ => null,
        };
    }

    /// <summary>
    /// Each TryEdit overload passes a lambda that queries its concrete permission type by PID. The
    /// lookup therefore runs only after validation succeeds.
    /// </summary>
    public bool TryEdit(TextPermissionEditModel model, string pid, ISettingValidation? validator, out string? error)
    {
        return TryEdit(model.Value, pid,
            () => Query.All<TextPermission>().SingleOrDefault(p => p.PID == pid), validator, out error);
    }

    public bool TryEdit(NumericPermissionEditModel model, string pid, ISettingValidation? validator, out string? error)
    {
        return TryEdit(model.Value, pid,
            () => Query.All<NumericPermission>().SingleOrDefault(p => p.PID == pid), validator, out error);
    }

    public bool TryEdit(LogicalPermissionEditModel model, string pid, ISettingValidation? validator, out string? error)
    {
        return TryEdit(model.Value, pid,
            () => Query.All<LogicalPermission>().SingleOrDefault(p => p.PID == pid), validator, out error);
    }

    /// <summary>
    /// Same flow as InnerTrySetValue, except that the caller supplies the entity lookup.
    /// </summary>
    private bool TryEdit<T>(T value, string pid, Func<IPermissionValueProvider<T>> getPermissionProvider, ISettingValidation? validator, out string? error)
    {
        error = validator?.GetError(value);

        if (string.IsNullOrWhiteSpace(error))
        {
            var permission = getPermissionProvider();
            innerSetValue(permission, value);
        }

        var result = string.IsNullOrWhiteSpace(error);
        if (result)
        {
            /* обновляем кеш после коммита изменений в базу */
            afterTransactionExecutor.Execute(_ => UpdateInCache(pid, value));
        }

        return result;
    }
}
