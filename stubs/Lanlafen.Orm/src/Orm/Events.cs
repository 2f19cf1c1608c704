// Stands in for Lanlafen.Orm's session events (SessionEventAccessor and its event argument classes), raised by
// the in-memory session for transactions, entity creation, field changes, entity set changes and removal.
using System;
using System.Data.Common;

namespace Lanlafen.Orm
{
  public class TransactionEventArgs : EventArgs
  {
    public Transaction Transaction { get; }

    public TransactionEventArgs(Transaction transaction)
    {
      Transaction = transaction;
    }
  }

  public class EntityEventArgs : EventArgs
  {
    public Entity Entity { get; }

    public EntityEventArgs(Entity entity)
    {
      Entity = entity;
    }
  }

  public class EntityFieldValueSetCompletedEventArgs : EntityEventArgs
  {
    public Model.FieldInfo Field { get; }

    public object OldValue { get; }

    public object NewValue { get; }

    public Exception Exception { get; }

    public EntityFieldValueSetCompletedEventArgs(Entity entity, Model.FieldInfo field, object oldValue, object newValue, Exception exception)
      : base(entity)
    {
      Field = field;
      OldValue = oldValue;
      NewValue = newValue;
      Exception = exception;
    }
  }

  public class EntitySetEventArgs : EventArgs
  {
    public EntitySetBase EntitySet { get; }

    public Entity Entity => EntitySet.Owner;

    public Model.FieldInfo Field => EntitySet.Field;

    public EntitySetEventArgs(EntitySetBase entitySet)
    {
      EntitySet = entitySet;
    }
  }

  public class EntitySetItemEventArgs : EntitySetEventArgs
  {
    public Entity Item { get; }

    public EntitySetItemEventArgs(EntitySetBase entitySet, Entity item)
      : base(entitySet)
    {
      Item = item;
    }
  }

  /// <summary>Command events; the in-memory store runs no database commands, so they never fire.</summary>
  public class DbCommandEventArgs : EventArgs
  {
    public DbCommand Command { get; }

    public Exception Exception { get; }

    public DbCommandEventArgs(DbCommand command, Exception exception = null)
    {
      Command = command;
      Exception = exception;
    }
  }

  public sealed class SessionEventAccessor
  {
    public Session Session { get; }

    public event EventHandler<TransactionEventArgs> TransactionOpening;
    public event EventHandler<TransactionEventArgs> TransactionCommitted;
    public event EventHandler<TransactionEventArgs> TransactionRollbacked;
    public event EventHandler Disposing;
    public event EventHandler<EntityEventArgs> EntityCreated;
    public event EventHandler<EntityEventArgs> EntityRemoving;
    public event EventHandler<EntityFieldValueSetCompletedEventArgs> EntityFieldValueSetCompleted;
    public event EventHandler<EntitySetItemEventArgs> EntitySetItemAdding;
    public event EventHandler<EntitySetItemEventArgs> EntitySetItemRemoving;
    public event EventHandler<EntitySetEventArgs> EntitySetClearing;
#pragma warning disable CS0067 // nothing is materialized and no database commands run in memory
    public event EventHandler<EntityEventArgs> EntityMaterialized;
    public event EventHandler<DbCommandEventArgs> DbCommandExecuting;
    public event EventHandler<DbCommandEventArgs> DbCommandExecuted;
#pragma warning restore CS0067

    internal SessionEventAccessor(Session session)
    {
      Session = session;
    }

    internal void OnTransactionOpening(Transaction t) => TransactionOpening?.Invoke(this, new TransactionEventArgs(t));
    internal void OnTransactionCommitted(Transaction t) => TransactionCommitted?.Invoke(this, new TransactionEventArgs(t));
    internal void OnTransactionRollbacked(Transaction t) => TransactionRollbacked?.Invoke(this, new TransactionEventArgs(t));
    internal void OnDisposing() => Disposing?.Invoke(this, EventArgs.Empty);
    internal void OnEntityCreated(Entity e) => EntityCreated?.Invoke(this, new EntityEventArgs(e));
    internal void OnEntityRemoving(Entity e) => EntityRemoving?.Invoke(this, new EntityEventArgs(e));
    internal void OnEntityFieldValueSetCompleted(EntityFieldValueSetCompletedEventArgs args) => EntityFieldValueSetCompleted?.Invoke(this, args);
    internal void OnEntitySetItemAdding(EntitySetItemEventArgs args) => EntitySetItemAdding?.Invoke(this, args);
    internal void OnEntitySetItemRemoving(EntitySetItemEventArgs args) => EntitySetItemRemoving?.Invoke(this, args);
    internal void OnEntitySetClearing(EntitySetEventArgs args) => EntitySetClearing?.Invoke(this, args);
  }
}
