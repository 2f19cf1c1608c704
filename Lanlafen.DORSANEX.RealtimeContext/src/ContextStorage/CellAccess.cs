/*
 * Wraps a held ReaderWriterLockSlim read or write lock together with the cell's root node, so a
 * caller works on the tree while holding the lock and releases it by disposing the token.
 */
using System;
using System.Threading;
using Lanlafen.DORSANEX.RealtimeContext.JsonDynamicTree;

namespace Lanlafen.DORSANEX.RealtimeContext.ContextStorage
{
  internal sealed class CellAccess : IDisposable
  {
    private readonly AccessMode mode;
    private readonly ReaderWriterLockSlim accessLocker;
    internal JsonDynamicTree.StorageNode RootNode { get; }

    
    internal CellAccess(AccessMode mode, ReaderWriterLockSlim accessLocker, JsonDynamicTree.StorageNode rootNode)
    {
      this.mode = mode;
      this.accessLocker = accessLocker;
      RootNode = rootNode;
    }

    public void Dispose()
    {
      // Lock state is tracked per thread, so disposing on another thread matches neither branch
      // and throws.
      if (mode == AccessMode.ReadOnly && accessLocker.IsReadLockHeld) {
          accessLocker.ExitReadLock();
          return;
      }
      
      if (mode == AccessMode.ReadWrite && accessLocker.IsWriteLockHeld) {
          accessLocker.ExitWriteLock();
          return;
      }

      throw new Exception($"Unknown access mode: {mode}");
    }
  }
}
