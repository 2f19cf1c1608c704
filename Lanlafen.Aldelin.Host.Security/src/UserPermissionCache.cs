/*
 * Keeps one PermissionCache per SID, behind a ReaderWriterLockSlim wrapped by Locker. Entries are
 * created lazily by GetCache and discarded by Clear.
 */
namespace Lanlafen.Aldelin.Host.Security;

internal class UserPermissionCache
{
    private readonly ReaderWriterLockSlim locker = new ReaderWriterLockSlim();
    private readonly Dictionary<string, PermissionCache> permissions = new Dictionary<string, PermissionCache>();

    public PermissionCache GetCache(string sid)
    {
        using (new Locker(locker, true))
        {
            if (permissions.ContainsKey(sid))
            {
                return permissions[sid];
            }
        }
        // The lookup is repeated before adding, so a cache added by another thread between the two
        // blocks is reused rather than replaced.
        using (new Locker(locker, false))
        {
            if (permissions.ContainsKey(sid))
            {
                return permissions[sid];
            }
            else
            {
                var result = new PermissionCache();
                permissions.Add(sid, result);
                return result;
            }
        }
    }

    public void Clear(string sid)
    {
        using (new Locker(locker, false))
        {
            if (permissions.ContainsKey(sid))
            {
                permissions.Remove(sid);
            }
        }
    }

    public void Clear()
    {
        using (new Locker(locker, false))
        {
            permissions.Clear();
        }
    }

}
