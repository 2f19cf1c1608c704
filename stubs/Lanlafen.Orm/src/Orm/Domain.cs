// Stands in for Lanlafen.Orm's Domain: built from a DomainConfiguration, it keeps the registered entity types
// and their entities in memory, runs the registered upgrade handlers' steps while building (so seed data comes
// in through them) and opens sessions.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Lanlafen.Orm.Configuration;
using Lanlafen.Orm.Internals;
using Lanlafen.Orm.Model;
using Lanlafen.Orm.Upgrade;

namespace Lanlafen.Orm
{
  public class SessionEventArgs : EventArgs
  {
    public Session Session { get; }

    public SessionEventArgs(Session session)
    {
      Session = session;
    }
  }

  /// <summary>The storage behind a domain: here always the in-memory store.</summary>
  public sealed class StorageProviderInfo
  {
    public string ProviderName { get; }

    internal StorageProviderInfo(string providerName)
    {
      ProviderName = providerName;
    }
  }

  public sealed class Domain : IDisposable
  {
    internal Store Store { get; } = new Store();

    public DomainConfiguration Configuration { get; }

    public DomainModel Model { get; } = new DomainModel();

    public StorageProviderInfo StorageProviderInfo { get; }

    public bool IsDisposed { get; private set; }

    public event EventHandler<SessionEventArgs> SessionOpen;

    /// <summary>The domain of the current session, or null.</summary>
    public static Domain Current => Session.Current?.Domain;

    public static Domain Demand() => Current ?? throw new InvalidOperationException("Domain is not active.");

    private Domain(DomainConfiguration configuration)
    {
      Configuration = configuration;
      StorageProviderInfo = new StorageProviderInfo(configuration.ConnectionInfo?.Provider);
    }

    /// <summary>Builds the domain: registers its types, then runs every upgrade handler's steps over the new, empty store.</summary>
    public static Domain Build(DomainConfiguration configuration)
    {
      if (configuration == null)
        throw new ArgumentNullException(nameof(configuration));
      var domain = new Domain(configuration);
      foreach (var type in configuration.Types)
        if (typeof(Persistent).IsAssignableFrom(type) || type.IsInterface && typeof(IEntity).IsAssignableFrom(type) && type != typeof(IEntity))
          domain.Model.Types.Add(TypeInfo.GetTypeInfo(type));
      domain.RunUpgrade();
      return domain;
    }

    private void RunUpgrade()
    {
      var context = new UpgradeContext(Configuration);
      using (context.Activate()) {
        var handlers = Configuration.Types.Assemblies
          .SelectMany(a => Configuration.Types.Where(t => t.Assembly == a && typeof(UpgradeHandler).IsAssignableFrom(t) && !t.IsAbstract)
            .Select(t => (UpgradeHandler)Activator.CreateInstance(t, true)))
          .ToList();
        foreach (var handler in handlers)
          handler.OnPrepare();
        foreach (var handler in handlers)
          if (!handler.CanUpgradeFrom(null))
            throw new InvalidOperationException($"{handler.GetType().FullName} can't upgrade the new store.");
        foreach (var handler in handlers)
          handler.OnStage();
        foreach (var handler in handlers) {
          handler.CallAddUpgradeHints(context.Hints);
          handler.CallAddAutoHints(context.Hints);
        }
        foreach (var handler in handlers)
          handler.OnBeforeExecuteActions(new UpgradeActionSequence());
        foreach (var handler in handlers)
          handler.OnSchemaReady();
        var sessionConfiguration = Configuration.Sessions.System ?? Configuration.Sessions.Default;
        using (var session = OpenSession(sessionConfiguration)) {
          context.Session = session;
          using (var transaction = session.OpenTransaction()) {
            foreach (var handler in handlers)
              handler.OnUpgrade();
            transaction.Complete();
          }
          context.Session = null;
        }
        foreach (var handler in handlers)
          handler.OnComplete(this);
      }
    }

    public Session OpenSession() => OpenSession(Configuration.Sessions.Default);

    public Session OpenSession(SessionType type)
      => OpenSession(type == SessionType.System ? Configuration.Sessions.System ?? Configuration.Sessions.Default : Configuration.Sessions.Default);

    public Session OpenSession(SessionConfiguration configuration)
    {
      if (IsDisposed)
        throw new ObjectDisposedException(nameof(Domain));
      var session = new Session(this, configuration ?? Configuration.Sessions.Default);
      SessionOpen?.Invoke(this, new SessionEventArgs(session));
      return session;
    }

    public Task<Session> OpenSessionAsync(CancellationToken token = default) => Task.FromResult(OpenSession());

    public Task<Session> OpenSessionAsync(SessionType type, CancellationToken token = default) => Task.FromResult(OpenSession(type));

    public Task<Session> OpenSessionAsync(SessionConfiguration configuration, CancellationToken token = default) => Task.FromResult(OpenSession(configuration));

    public void Dispose() => IsDisposed = true;
  }
}

namespace Lanlafen.Orm
{
  /// <summary>Names the ORM knows.</summary>
  public static class WellKnown
  {
    public static class Provider
    {
      public const string SqlServer = "sqlserver";
      public const string PostgreSql = "postgresql";
    }
  }

  /// <summary>A value computed once and valid only while the transaction it was made in is running.</summary>
  public sealed class TransactionalValue<T>
  {
    private readonly Transaction transaction;
    private readonly Lazy<T> value;

    public TransactionalValue(Session session, Func<T> calculator)
    {
      transaction = session.Transaction;
      value = new Lazy<T>(calculator);
    }

    public bool IsActual => transaction != null && transaction.IsActive;

    public T Value => value.Value;
  }
}
