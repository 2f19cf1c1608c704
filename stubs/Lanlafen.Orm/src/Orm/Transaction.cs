// Stands in for Lanlafen.Orm's transactions (Transaction, TransactionScope, TransactionOpenMode,
// TransactionState). A rollback restores every entity the transaction touched, created or removed.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Lanlafen.Orm.Internals;
using IsolationLevel = System.Transactions.IsolationLevel;

namespace Lanlafen.Orm
{
  public enum TransactionOpenMode
  {
    /// <summary>Joins the running transaction, or opens one when there is none.</summary>
    Default = 0,
    /// <summary>Opens a nested transaction inside the running one, or an outermost one.</summary>
    New = 1,
  }

  public enum TransactionState
  {
    NotActivated = 0,
    Active = 1,
    Committed = 2,
    RolledBack = 3,
    RolledBackPartially = 4,
  }

  public sealed class Transaction
  {
    internal readonly Dictionary<Entity, EntitySnapshot> Snapshots = new Dictionary<Entity, EntitySnapshot>();

    public Guid Guid { get; } = Guid.NewGuid();

    public Session Session { get; }

    public Transaction Outer { get; }

    public Transaction Inner { get; internal set; }

    public bool IsNested => Outer != null;

    public Transaction Outermost => Outer?.Outermost ?? this;

    public IsolationLevel IsolationLevel { get; }

    public TransactionState State { get; internal set; } = TransactionState.Active;

    public bool IsActive => State == TransactionState.Active;

    internal Transaction(Session session, Transaction outer, IsolationLevel isolationLevel)
    {
      Session = session;
      Outer = outer;
      IsolationLevel = isolationLevel;
    }
  }

  /// <summary>Completing and disposing commits the transaction it opened; disposing alone rolls it back.</summary>
  public class TransactionScope : IDisposable, IAsyncDisposable
  {
    private bool disposed;

    public Transaction Transaction { get; }

    public bool IsCompleted { get; private set; }

    /// <summary>False when the scope only joined a running transaction; then disposing does nothing.</summary>
    internal bool OwnsTransaction { get; }

    internal TransactionScope(Transaction transaction, bool ownsTransaction)
    {
      Transaction = transaction;
      OwnsTransaction = ownsTransaction;
    }

    public void Complete() => IsCompleted = true;

    public void Dispose()
    {
      if (disposed)
        return;
      disposed = true;
      if (!OwnsTransaction || Transaction == null)
        return;
      var session = Transaction.Session;
      if (IsCompleted)
        session.Commit(Transaction);
      else
        session.Rollback(Transaction);
    }

    public ValueTask DisposeAsync()
    {
      Dispose();
      return ValueTask.CompletedTask;
    }
  }
}

namespace Lanlafen.Orm.Internals
{
  /// <summary>What an entity held when a transaction first touched it.</summary>
  internal sealed class EntitySnapshot
  {
    public bool Created;
    public bool WasRegistered;
    public PersistenceState State;
    public object[] Values;
    public Entity[][] SetItems;
    /// <summary>The entity's reported auto-property values when taken, which a rollback puts back with the values.</summary>
    public object[] Reported;

    public static EntitySnapshot Take(Entity entity, bool created)
    {
      var fields = entity.TypeInfo.Fields.ToArray();
      var snapshot = new EntitySnapshot {
        Created = created,
        WasRegistered = entity.IsRegistered && !created,
        State = entity.PersistenceState,
        Values = new object[fields.Length],
        SetItems = new Entity[fields.Length][],
        Reported = (object[])entity.Reported?.Clone(),
      };
      for (var i = 0; i < fields.Length; i++) {
        var value = fields[i].GetRaw(entity);
        snapshot.Values[i] = value;
        if (value is EntitySetBase set)
          lock (set.Items)
            snapshot.SetItems[i] = set.Items.ToArray();
      }
      // What the entity held when first logged is what its changes are reported against, whichever session reports them.
      lock (entity)
        entity.Reported ??= (object[])snapshot.Values.Clone();
      return snapshot;
    }

    public void Restore(Entity entity, Store store)
    {
      var fields = entity.TypeInfo.Fields.ToArray();
      for (var i = 0; i < fields.Length; i++) {
        fields[i].SetRaw(entity, Values[i]);
        if (SetItems[i] != null && Values[i] is EntitySetBase set)
          lock (set.Items) {
            set.Items.Clear();
            set.Items.AddRange(SetItems[i]);
          }
        if (fields[i].IsEntity)
          store.NotePair(entity, fields[i], Values[i] as Entity);
      }
      entity.PersistenceState = State;
      entity.Reported = Reported;
      if (Created) {
        store.Unregister(entity);
        entity.IsRemoved = true;
      }
      else if (WasRegistered && !entity.IsRegistered) {
        store.Register(entity);
      }
    }

    /// <summary>True when the entity is new or any stored value differs from the snapshot.</summary>
    public bool IsDirty(Entity entity)
    {
      if (Created)
        return true;
      var fields = entity.TypeInfo.Fields.ToArray();
      for (var i = 0; i < fields.Length; i++) {
        if (fields[i].IsEntitySet) {
          if (SetItems[i] != null && Values[i] is EntitySetBase set)
            lock (set.Items)
              if (!set.Items.SequenceEqual(SetItems[i]))
                return true;
          continue;
        }
        if (!Equals(fields[i].GetRaw(entity), Values[i]))
          return true;
      }
      return false;
    }
  }
}
