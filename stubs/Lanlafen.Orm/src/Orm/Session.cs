// Stands in for Lanlafen.Orm's Session (with SessionScope, SessionBound, DomainBound and the session's service
// and extension containers): the unit of work over a Domain's in-memory store, with transactions that commit
// (validating constraints and unique indexes) or roll back (restoring what they touched).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Lanlafen.Orm.Configuration;
using Lanlafen.Orm.Internals;
using Lanlafen.Orm.Validation;
using IsolationLevel = System.Transactions.IsolationLevel;

namespace Lanlafen.Orm
{
  /// <summary>Something that belongs to a domain.</summary>
  public abstract class DomainBound
  {
    public Domain Domain { get; }

    protected DomainBound(Domain domain)
    {
      Domain = domain;
    }
  }

  /// <summary>Something that belongs to a session.</summary>
  public abstract class SessionBound
  {
    public Session Session { get; }

    protected SessionBound(Session session)
    {
      Session = session;
    }

    /// <summary>Bound to the current session; throws when none is active.</summary>
    protected SessionBound()
      : this(Session.Demand())
    {
    }
  }

  /// <summary>Makes a session the current one until disposed.</summary>
  public sealed class SessionScope : IDisposable
  {
    private readonly Session previous;
    private readonly Session session;
    private bool disposed;

    internal SessionScope(Session session)
    {
      this.session = session;
      previous = Session.CurrentSlot.Value;
      Session.CurrentSlot.Value = session;
    }

    public void Dispose()
    {
      if (disposed)
        return;
      disposed = true;
      if (ReferenceEquals(Session.CurrentSlot.Value, session))
        Session.CurrentSlot.Value = previous;
    }
  }

  public class Session : DomainBound, IDisposable, IAsyncDisposable
  {
    internal static readonly AsyncLocal<Session> CurrentSlot = new AsyncLocal<Session>();

    private readonly SessionScope autoActivation;
    private readonly object sync = new object();

    /// <summary>Finds the current session where none is activated in this flow (e.g. the session of a web request).</summary>
    public static Func<Session> Resolver { get; set; }

    public static Session Current
    {
      get {
        var session = CurrentSlot.Value;
        if (session == null || session.IsDisposed)
          session = Resolver?.Invoke();
        return session == null || session.IsDisposed ? null : session;
      }
    }

    /// <summary>The current session; throws when there is none.</summary>
    public static Session Demand() => Current ?? throw new InvalidOperationException("Session is not active.");

    public Guid Guid { get; } = Guid.NewGuid();

    public string Name => Configuration.Name;

    public SessionConfiguration Configuration { get; }

    /// <summary>The session's own connection data, else the domain's.</summary>
    public ConnectionInfo ConnectionInfo => Configuration.ConnectionInfo ?? Domain.Configuration.ConnectionInfo;

    public QueryEndpoint Query { get; }

    public SessionEventAccessor Events { get; }

    public SessionEventAccessor SystemEvents { get; }

    public ServiceContainer Services { get; }

    public ExtensionCollection Extensions { get; } = new ExtensionCollection();

    public Transaction Transaction { get; private set; }

    public bool IsDisposed { get; private set; }

    public bool IsActive => ReferenceEquals(Current, this);

    internal Session(Domain domain, SessionConfiguration configuration)
      : base(domain)
    {
      Configuration = configuration;
      Query = new QueryEndpoint(this);
      Events = new SessionEventAccessor(this);
      SystemEvents = new SessionEventAccessor(this);
      Services = new ServiceContainer(this);
      autoActivation = new SessionScope(this);
    }

    public SessionScope Activate() => new SessionScope(this);

    /// <summary>Marks the generated factory methods a serializer may build entities with.</summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = false)]
    public sealed class RegisterDeserializerMethodAttribute : Attribute
    {
    }

    /// <summary>
    /// Sets the command timeout for the session until the returned object is disposed. The in-memory store runs no
    /// database commands, so there is no timeout to change.
    /// </summary>
    public IDisposable OverrideCommandTimeout(int? timeout) => new NothingToUndo();

    #region Transactions

    public TransactionScope OpenTransaction() => OpenTransaction(TransactionOpenMode.Default, IsolationLevel.Unspecified);

    public TransactionScope OpenTransaction(TransactionOpenMode mode) => OpenTransaction(mode, IsolationLevel.Unspecified);

    public TransactionScope OpenTransaction(IsolationLevel isolationLevel) => OpenTransaction(TransactionOpenMode.Default, isolationLevel);

    public TransactionScope OpenTransaction(TransactionOpenMode mode, IsolationLevel isolationLevel)
    {
      EnsureNotDisposed();
      lock (sync) {
        if (Transaction != null && mode == TransactionOpenMode.Default)
          return new TransactionScope(Transaction, false);
        var transaction = new Transaction(this, Transaction, isolationLevel);
        RaiseBoth(e => e.OnTransactionOpening(transaction));
        if (Transaction != null)
          Transaction.Inner = transaction;
        Transaction = transaction;
        return new TransactionScope(transaction, true);
      }
    }

    public Task<TransactionScope> OpenTransactionAsync(CancellationToken token = default)
      => Task.FromResult(OpenTransaction());

    public Task<TransactionScope> OpenTransactionAsync(TransactionOpenMode mode, CancellationToken token = default)
      => Task.FromResult(OpenTransaction(mode));

    internal void Commit(Transaction transaction)
    {
      EndInnerTransactions(transaction);
      if (!transaction.IsNested) {
        try {
          Domain.Store.FlushPairs();
          ReportAutoPropertyChanges();
          CheckBeforeCommit(transaction);
        }
        catch {
          Rollback(transaction);
          throw;
        }
        foreach (var entity in transaction.Snapshots.Keys)
          if (!entity.IsRemoved)
            entity.PersistenceState = PersistenceState.Synchronized;
      }
      else {
        foreach (var (entity, snapshot) in transaction.Snapshots)
          transaction.Outer.Snapshots.TryAdd(entity, snapshot);
      }
      transaction.State = TransactionState.Committed;
      Close(transaction);
      RaiseBoth(e => e.OnTransactionCommitted(transaction));
    }

    internal void Rollback(Transaction transaction)
    {
      EndInnerTransactions(transaction);
      foreach (var (entity, snapshot) in transaction.Snapshots.Reverse())
        snapshot.Restore(entity, Domain.Store);
      transaction.Snapshots.Clear();
      transaction.State = TransactionState.RolledBack;
      Close(transaction);
      RaiseBoth(e => e.OnTransactionRollbacked(transaction));
    }

    private void EndInnerTransactions(Transaction transaction)
    {
      while (transaction.Inner != null && transaction.Inner.IsActive)
        Rollback(transaction.Inner);
    }

    private void Close(Transaction transaction)
    {
      lock (sync) {
        if (ReferenceEquals(Transaction, transaction))
          Transaction = transaction.Outer;
        if (transaction.Outer != null && ReferenceEquals(transaction.Outer.Inner, transaction))
          transaction.Outer.Inner = null;
      }
    }

    /// <summary>Validates the constraints of what the transaction changed, raises versions and checks unique indexes.</summary>
    private void CheckBeforeCommit(Transaction transaction)
    {
      var dirty = transaction.Snapshots
        .Where(p => !p.Key.IsRemoved && p.Value.IsDirty(p.Key))
        .Select(p => p.Key)
        .ToArray();
      var errors = dirty.SelectMany(Validator.Validate).ToList();
      if (errors.Count > 0)
        throw new ValidationFailedException(errors);
      UniqueIndexChecker.Check(Domain.Store, dirty);
      foreach (var entity in dirty) {
        var version = entity.TypeInfo.VersionField;
        if (version == null || transaction.Snapshots[entity].Created)
          continue;
        var value = Convert.ToInt64(version.GetRaw(entity)) + 1;
        version.SetRaw(entity, Convert.ChangeType(value, version.ValueType));
      }
    }

    /// <summary>Logs the entity's state in the running transaction the first time it is touched there.</summary>
    internal void Log(Entity entity, bool created)
    {
      var transaction = Transaction;
      if (transaction == null)
        return;
      lock (transaction.Snapshots)
        if (!transaction.Snapshots.ContainsKey(entity))
          transaction.Snapshots[entity] = EntitySnapshot.Take(entity, created);
    }

    #endregion

    /// <summary>Brings paired references in step and checks unique indexes of what the running transaction changed.</summary>
    public void SaveChanges()
    {
      Domain.Store.FlushPairs();
      ReportAutoPropertyChanges();
      if (Transaction == null)
        return;
      var dirty = Transaction.Outermost.Snapshots.Where(p => !p.Key.IsRemoved && p.Value.IsDirty(p.Key)).Select(p => p.Key).ToArray();
      UniqueIndexChecker.Check(Domain.Store, dirty);
    }

    /// <summary>
    /// Holds back saving the entity ahead of queries while the scope lasts. The in-memory store saves
    /// nothing ahead of a query (fields are in the store at once and are checked at commit), so there is
    /// nothing to hold back.
    /// </summary>
    public IDisposable DisableSaveChanges(IEntity target) => new NothingToUndo();

    private sealed class NothingToUndo : IDisposable
    {
      public void Dispose()
      {
      }
    }

    /// <summary>Constraint errors of the entities the running transaction changed.</summary>
    public IList<EntityErrorInfo> ValidateAndGetErrors()
    {
      if (Transaction == null)
        return new List<EntityErrorInfo>();
      return Transaction.Outermost.Snapshots
        .Where(p => !p.Key.IsRemoved && p.Value.IsDirty(p.Key))
        .SelectMany(p => Validator.Validate(p.Key))
        .ToList();
    }

    public void Validate()
    {
      var errors = ValidateAndGetErrors();
      if (errors.Count > 0)
        throw new ValidationFailedException(errors);
    }

    /// <summary>Removes the entities together, applying their association rules.</summary>
    public void Remove<T>(IEnumerable<T> entities) where T : IEntity
      => Runtime.Remove(this, entities.Cast<Entity>());

    #region Events

    private void RaiseBoth(Action<SessionEventAccessor> raise)
    {
      raise(SystemEvents);
      raise(Events);
    }

    internal void RaiseEntityCreated(Entity entity) => RaiseBoth(e => e.OnEntityCreated(entity));

    internal void RaiseEntityRemoving(Entity entity) => RaiseBoth(e => e.OnEntityRemoving(entity));

    /// <summary>
    /// Raises the field-change events of plain auto-properties, which the woven form raises as it sets them:
    /// each value that differs from what was last reported of the entity (else from what the running transactions
    /// logged) is reported once, by whichever session comes first: sessions share the entity and what was reported of it.
    /// Runs where the ORM would save changes: before a query, on SaveChanges and at commit.
    /// </summary>
    internal void ReportAutoPropertyChanges()
    {
      var chain = new List<Transaction>();
      for (var t = Transaction; t != null; t = t.Outer)
        chain.Insert(0, t);
      var seen = new HashSet<Entity>();
      foreach (var transaction in chain) {
        KeyValuePair<Entity, EntitySnapshot>[] logged;
        lock (transaction.Snapshots)
          logged = transaction.Snapshots.ToArray();
        foreach (var (entity, snapshot) in logged) {
          if (!seen.Add(entity) || entity.IsRemoved)
            continue;
          var fields = entity.TypeInfo.Fields.ToArray();
          for (var i = 0; i < fields.Length; i++) {
            if (!fields[i].IsAutoProperty || fields[i].IsEntitySet || fields[i].IsVersion)
              continue;
            var value = fields[i].GetRaw(entity);
            object oldValue;
            lock (entity) {
              var reported = entity.Reported ??= (object[])snapshot.Values.Clone();
              oldValue = reported[i];
              if (Equals(value, oldValue))
                continue;
              reported[i] = value;
            }
            RaiseFieldValueSetCompleted(entity, fields[i], oldValue, value, null);
          }
        }
      }
    }

    internal void RaiseFieldValueSetCompleted(Entity entity, Model.FieldInfo field, object oldValue, object newValue, Exception error)
    {
      var args = new EntityFieldValueSetCompletedEventArgs(entity, field, oldValue, newValue, error);
      RaiseBoth(e => e.OnEntityFieldValueSetCompleted(args));
    }

    internal void RaiseEntitySetItemAdding(EntitySetBase set, Entity item)
    {
      var args = new EntitySetItemEventArgs(set, item);
      RaiseBoth(e => e.OnEntitySetItemAdding(args));
    }

    internal void RaiseEntitySetItemRemoving(EntitySetBase set, Entity item)
    {
      var args = new EntitySetItemEventArgs(set, item);
      RaiseBoth(e => e.OnEntitySetItemRemoving(args));
    }

    internal void RaiseEntitySetClearing(EntitySetBase set)
    {
      var args = new EntitySetEventArgs(set);
      RaiseBoth(e => e.OnEntitySetClearing(args));
    }

    #endregion

    private void EnsureNotDisposed()
    {
      if (IsDisposed)
        throw new ObjectDisposedException(ToString());
    }

    /// <summary>Rolls back what is still open, raises Disposing and stops being current.</summary>
    public void Dispose()
    {
      if (IsDisposed)
        return;
      var transaction = Transaction;
      while (transaction?.Outer != null)
        transaction = transaction.Outer;
      if (transaction != null && transaction.IsActive)
        Rollback(transaction);
      RaiseBoth(e => e.OnDisposing());
      IsDisposed = true;
      autoActivation.Dispose();
    }

    public ValueTask DisposeAsync()
    {
      Dispose();
      return default;
    }

    public override string ToString() => $"{Name}, #{Guid:N}";
  }

  /// <summary>Services a session offers; the in-memory store has no SQL services, so asking for them fails.</summary>
  public sealed class ServiceContainer
  {
    private readonly Session session;

    internal ServiceContainer(Session session)
    {
      this.session = session;
    }

    public T Get<T>() where T : class
    {
      if (typeof(T) == typeof(Services.DirectSqlAccessor))
        return (T)(object)new Services.DirectSqlAccessor(session);
      if (typeof(T) == typeof(Services.QueryBuilder))
        return (T)(object)new Services.QueryBuilder(session);
      throw new NotSupportedException($"The in-memory store offers no service {typeof(T).Name}.");
    }
  }

  /// <summary>Objects attached to a session, one per type.</summary>
  public sealed class ExtensionCollection
  {
    private readonly Dictionary<Type, object> items = new Dictionary<Type, object>();

    public T Get<T>() where T : class
    {
      lock (items)
        return items.TryGetValue(typeof(T), out var value) ? (T)value : null;
    }

    public void Set<T>(T value) where T : class
    {
      lock (items)
        items[typeof(T)] = value;
    }
  }
}
