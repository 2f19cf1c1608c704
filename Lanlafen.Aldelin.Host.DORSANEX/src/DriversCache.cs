/*
 * Maps driver identifiers to server names, filling a shared dictionary lazily from a scan of all
 * servers. Lookups run under an upgradeable read lock. On a miss the dictionary is checked again
 * inside lock(innerCache), then a full scan runs and its results are merged in under the write
 * lock. A driver still unknown after the scan yields null, and each later miss for it triggers
 * another scan.
 */
using Lanlafen.Aldelin.Host.DORSANEX;
using System;
using System.Collections.Generic;
using System.Threading;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class DriversCache: IDriversCache
  {
    private readonly IServerDataResolver serverManager;
    private readonly Dictionary<Guid, string> innerCache;
    private readonly ReaderWriterLockSlim locker;
    public string GetServerName(Guid driverIdentifier)
    {
      locker.EnterUpgradeableReadLock();
      try
      {
        if (innerCache.TryGetValue(driverIdentifier, out string serverName))
          return serverName;
        lock (innerCache)
        {
          if (innerCache.TryGetValue(driverIdentifier, out serverName))
            return serverName;
          var newData = ScanServers();
          locker.EnterWriteLock();
          try
          {
            // Entries are only added or overwritten, never removed, so a driver that moves servers
            // is updated but a vanished one stays cached.
            foreach (var pair in newData)
              innerCache[pair.Key] = pair.Value;
          }
          finally
          {
            locker.ExitWriteLock();
          }
        }
        if (innerCache.TryGetValue(driverIdentifier, out serverName))
          return serverName;
        return null;
      }
      finally
      {
        locker.ExitUpgradeableReadLock();
      }
    }
    private Dictionary<Guid, string> ScanServers()
    {
      Dictionary<Guid, string> result = new Dictionary<Guid, string>();
      try
      {
        foreach (var driverInfo in serverManager.GetAllDrivers())
          result[driverInfo.DriverIdentifier] = driverInfo.ServerName;
      }
      catch { }
      return result;
    }

    public DriversCache(IServerDataResolver serverManager)
    {
      this.serverManager = serverManager;
      innerCache = new Dictionary<Guid, string>();
      locker = new ReaderWriterLockSlim();
    }
  }
}
