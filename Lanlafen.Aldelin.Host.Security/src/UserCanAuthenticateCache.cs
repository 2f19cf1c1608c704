namespace Lanlafen.Aldelin.Host.Security;

using System;
using System.Collections.Generic;
using System.Threading;

/// <summary>
/// <para>
///   Represents a concurrent cache that stores user identifiers (SIDs) along with their
///   authentication status (i.e., <c>true</c> if the user can authenticate, otherwise <c>false</c>).
/// </para>
/// <para>
///   Internally, it uses a <see cref="Dictionary{TKey,TValue}"/> protected by a
///   <see cref="ReaderWriterLockSlim"/> to ensure thread-safe reading and updating.
/// </para>
/// <para>
///   Usage:
///   1) <see cref="TryGet"/> checks if a user SID exists; if so, returns whether they can authenticate.
///   2) <see cref="Set"/> executes the given delegate to determine the user's authentication status
///      and caches the result.
///   3) <see cref="Invalidate(string)"/> removes a user SID from the cache.
///   4) <see cref="Invalidate()"/> clears all cached data.
/// </para>
/// </summary>
internal class UserCanAuthenticateCache
{
  // The underlying storage: user SID -> canAuthenticate (bool).
  private readonly Dictionary<string, bool> cache = new();

  // Thread-safety lock for reading/writing the cache.
  private readonly ReaderWriterLockSlim locker = new();

  /// <summary>
  ///   Attempts to retrieve an authentication status (canAuthenticate)
  ///   for a specific user SID from the cache.
  /// </summary>
  /// <param name="userSid">
  ///   The user SID to look up in the cache.
  /// </param>
  /// <param name="canAuthenticate">
  ///   An out parameter containing <c>true</c> if the user can authenticate,
  ///   or <c>false</c> otherwise, only if the user SID is cached.
  /// </param>
  /// <returns>
  ///   <c>true</c> if the specified user SID is found in the cache; otherwise <c>false</c>.
  /// </returns>
  public bool TryGet(string userSid, out bool canAuthenticate)
  {
    locker.EnterReadLock();
    try {
      // Several readers may hold the lock at once; a null identifier makes the dictionary throw,
      // and the lock is still released.
      return cache.TryGetValue(userSid, out canAuthenticate);
    }
    finally {
      locker.ExitReadLock();
    }
  }

  /// <summary>
  ///   Sets the authentication status for a specific user SID in the cache
  ///   by invoking a delegate provided by the caller.
  /// </summary>
  /// <param name="userSid">
  ///   The user SID for which to determine authentication status.
  /// </param>
  /// <param name="getCanAuthenticate">
  ///   An <see cref="Func{T}"/> delegate that executes to determine
  ///   whether the user can authenticate.
  /// </param>
  /// <returns>
  ///   The result of the <paramref name="getCanAuthenticate"/> delegate,
  ///   which indicates whether the user can authenticate.
  /// </returns>
  public bool Set(string userSid, Func<bool> getCanAuthenticate)
  {
    // If the delegate throws, the finally block still releases the lock and nothing is stored.
    locker.EnterWriteLock();
    try {
      // The delegate runs while holding the write lock, so readers and other writers wait until it
      // returns; it must not call back into this cache, since the default lock policy throws on
      // recursive entry.
      bool canAuthenticate = getCanAuthenticate();
      // The indexer overwrites any existing entry, so the last computed answer wins when two
      // callers set the same identifier.
      cache[userSid] = canAuthenticate;
      return canAuthenticate;
    }
    finally {
      locker.ExitWriteLock();
    }
  }

  /// <summary>
  ///   Invalidates the cached entry for a given user SID, removing it from the cache.
  /// </summary>
  /// <param name="userSid">
  ///   The user SID for which to invalidate the cache entry.
  /// </param>
  public void Invalidate(string userSid)
  {
    locker.EnterWriteLock();
    try {
      // Removing an identifier that is not cached is a no-op, so the next lookup misses and forces
      // a fresh computation.
      cache.Remove(userSid);
    }
    finally {
      locker.ExitWriteLock();
    }
  }

  /// <summary>
  ///   Removes all cached entries from the cache.
  /// </summary>
  public void Invalidate()
  {
    locker.EnterWriteLock();
    try {
      // Every identifier is forgotten at once, so each one is recomputed on its next lookup.
      cache.Clear();
    }
    finally {
      locker.ExitWriteLock();
    }
  }
}
