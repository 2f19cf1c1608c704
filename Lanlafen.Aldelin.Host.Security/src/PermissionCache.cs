/*
 * Caches boolean permission results by PID behind a reader-writer lock, so several threads can
 * read at once while sets and clears get exclusive access. Locker enters the requested mode in its
 * constructor and leaves it in Dispose, so each using block releases the lock even when an
 * exception is thrown.
 */
namespace Lanlafen.Aldelin.Host.Security
{
  internal class PermissionCache
  {
    private readonly ReaderWriterLockSlim locker = new ();
    private readonly Dictionary<string, bool> permissions = new ();
    /// <summary>
    /// Returns whether the PID is cached; on a miss result stays false, so callers must check the
    /// return value to tell a cached false from a missing entry.
    /// </summary>
    public bool GetPermission(string pid, out bool result)
    {
      result = false;
      using (new Locker(locker, true))
      {
        if (permissions.ContainsKey (pid))
        {
          result = permissions[pid];
          return true;
        }        
      }
      return false;
    }

    public void SetPermission(string pid, bool value)
    {
      using (new Locker (locker, false))
      {
        if (permissions.ContainsKey (pid))
        {
          permissions[pid] = value;
        }
        else 
        {
          permissions.Add (pid, value);
        }
      }
    }

    public void Clear()
    {
      using (new Locker (locker, false))
      {
        permissions.Clear();
      }
    }
  }

  internal class Locker: IDisposable
  {
    private readonly ReaderWriterLockSlim readerWriterLockSlim;
    private readonly bool isRead;

    internal Locker (ReaderWriterLockSlim readerWriterLockSlim, bool read)
    {
      this.readerWriterLockSlim = readerWriterLockSlim;
      isRead = read;
      if (isRead)
        this.readerWriterLockSlim.EnterReadLock();
      else
        this.readerWriterLockSlim.EnterWriteLock();
    }

    public void Dispose ()
    {
      if (isRead)
        readerWriterLockSlim.ExitReadLock();
      else
        readerWriterLockSlim.ExitWriteLock();
    }
  }
}
