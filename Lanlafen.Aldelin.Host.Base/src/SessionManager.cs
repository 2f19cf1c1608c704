/*
 * Keeps a process-wide Domain that is built lazily from a settable resolver function, with two
 * reader-writer locks guarding the resolver and the cached domain. Setting a resolver clears the
 * cache, so the next Domain read invokes the new resolver. The class also stores a domain
 * initialisation exception so that it can be read later.
 */
using System;
using System.Threading;
using Microsoft.AspNetCore.Identity;
using Lanlafen.Core;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.Base
{
  [Serializable]
  public class SessionManager
  {
    #region Private fields

    private static Func<Domain> domainResolver;
    private static volatile Domain domain;
    private static readonly ReaderWriterLockSlim domainLocker = new ReaderWriterLockSlim();
    private static readonly ReaderWriterLockSlim domainResolverLocker = new ReaderWriterLockSlim();

    #endregion

    private static Exception initException;

    #region Properties

    public static Exception DomainInitException {
      get { return initException; }
    }

    #endregion

    #region Methods

    
    public static void InitException(Exception e)
    {
      initException = e;
    }

    /// <summary>
    /// Проверяет момент готовности событийного потока к работе. Если DomainResolver = null, значит поток еще не готов.
    /// </summary>
    public static bool DomainIsReady
    {
      get { return DomainResolver != null; }
    }

    /// <summary>
    /// Gets or sets the domain resolver.
    /// </summary>
    public static Func<Domain> DomainResolver
    {
      get {
        domainResolverLocker.EnterReadLock();
        try {
          return domainResolver;
        }
        finally {
          domainResolverLocker.ExitReadLock();
        }
      }
      set {
        ArgumentValidator.EnsureArgumentNotNull(value, "value");
        domainResolverLocker.EnterWriteLock();
        // Holding domainLocker as well makes the Domain getter, which reads domainResolver only
        // under domainLocker, wait until both the new resolver and the cleared cache are in place.
        domainLocker.EnterWriteLock();
        try {
          domainResolver = value;
          domain = null;
        }
        finally {
          domainResolverLocker.ExitWriteLock();
          domainLocker.ExitWriteLock();
        }
      }
    }

    /// <summary>
    /// Gets the domain.
    /// </summary>
    public static Domain Domain
    {
      get
      {
        domainLocker.EnterReadLock();
        try {
          if (domain!=null)
            return domain;
        }
        finally {
          domainLocker.ExitReadLock();
        }

        // A read lock cannot be upgraded, so it is released and the write lock is taken. The
        // second null check lets only the first waiting thread invoke the resolver; the others
        // return its result. DomainResolverIsNotSetException is thrown when no resolver was ever
        // set.
        domainLocker.EnterWriteLock();
        try {
          if (domain!=null)
            return domain;
          if (domainResolver == null)
            throw new DomainResolverIsNotSetException();
          domain = domainResolver.Invoke();
          return domain;
        }
        finally {
          domainLocker.ExitWriteLock();
        }
      }
    }


    static SessionManager()
    {
      if(!typeof(PasswordOptions).Assembly.IsFullyTrusted)
        throw new Exception();
    }
    #endregion
  }
}
