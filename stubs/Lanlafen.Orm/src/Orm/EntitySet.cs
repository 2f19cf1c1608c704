// Stands in for Lanlafen.Orm's entity sets (EntitySetBase, EntitySet<T>): the to-many side of an association.
// A set paired with a reference on its items is computed live from those references; any other set keeps its
// own list, and a set paired with another set keeps both lists in step.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using Lanlafen.Orm.Internals;

namespace Lanlafen.Orm
{
  public abstract class EntitySetBase
  {
    internal readonly List<Entity> Items = new List<Entity>();

    public Entity Owner { get; }

    public Model.FieldInfo Field { get; }

    public Session Session => Owner?.Session;

    internal Model.FieldInfo PairReference =>
      Field.Association?.PairField is { IsEntity: true } pair ? pair : null;

    internal Model.FieldInfo PairSet =>
      Field.Association?.PairField is { IsEntitySet: true } pair ? pair : null;

    protected EntitySetBase(Entity owner, Model.FieldInfo field)
    {
      Owner = owner;
      Field = field;
    }

    protected EntitySetBase(SerializationInfo info, StreamingContext context)
    {
      throw new NotSupportedException("The in-memory store does not deserialize entity sets.");
    }

    /// <summary>Live items, in key order for computed sets and in insertion order for listed ones.</summary>
    internal IEnumerable<Entity> Snapshot()
    {
      Entity[] result;
      var pair = PairReference;
      if (pair != null)
        result = Owner.Session.Domain.Store.All(Field.ItemType)
          .Where(item => ReferenceEquals(Runtime.GetReference(item, pair), Owner))
          .ToArray();
      else
        lock (Items)
          result = Items.Where(item => !item.IsRemoved).ToArray();
      foreach (var item in result)
        item.Touch();
      return result;
    }

    public int Count => Snapshot().Count();

    public bool Contains(Entity item)
    {
      if (item == null || item.IsRemoved)
        return false;
      var pair = PairReference;
      if (pair != null)
        return ReferenceEquals(Runtime.GetReference(item, pair), Owner);
      lock (Items)
        return Items.Contains(item);
    }

    public bool Add(Entity item)
    {
      if (item == null)
        throw new ArgumentNullException(nameof(item));
      if (Contains(item))
        return false;
      Owner.Session?.RaiseEntitySetItemAdding(this, item);
      OnAdding(item);
      Runtime.AddToSet(this, item, true);
      OnAdd(item);
      return true;
    }

    public bool Remove(Entity item)
    {
      if (item == null || !Contains(item))
        return false;
      Owner.Session?.RaiseEntitySetItemRemoving(this, item);
      OnRemoving(item);
      Runtime.RemoveFromSet(this, item, true);
      OnRemove(item);
      return true;
    }

    public void Clear()
    {
      Owner.Session?.RaiseEntitySetClearing(this);
      OnClearing();
      foreach (var item in Snapshot().ToArray())
        Runtime.RemoveFromSet(this, item, true);
      OnClear();
    }

    /// <summary>Nothing to load: the items are in memory.</summary>
    public void Prefetch()
    {
    }

    protected virtual void OnAdding(Entity item)
    {
    }

    protected virtual void OnAdd(Entity item)
    {
    }

    protected virtual void OnRemoving(Entity item)
    {
    }

    protected virtual void OnRemove(Entity item)
    {
    }

    protected virtual void OnClearing()
    {
    }

    protected virtual void OnClear()
    {
    }
  }

  public class EntitySet<TItem> : EntitySetBase, ICollection<TItem>, IReadOnlyCollection<TItem>, IQueryable<TItem>
    where TItem : IEntity
  {
    public bool IsReadOnly => false;

    protected EntitySet(Entity owner, Model.FieldInfo field)
      : base(owner, field)
    {
    }

    protected EntitySet(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
    }

    public bool Add(TItem item) => base.Add((Entity)(object)item);

    public bool Remove(TItem item) => base.Remove((Entity)(object)item);

    public bool Contains(TItem item) => base.Contains((Entity)(object)item);

    void ICollection<TItem>.Add(TItem item) => Add(item);

    /// <summary>Adds each item that is not in the set yet.</summary>
    public void AddRange(IEnumerable<TItem> items)
    {
      foreach (var item in items.ToArray())
        Add(item);
    }

    public IEnumerable<TItem> AsEnumerable() => Snapshot().Cast<TItem>();

    public IQueryable<TItem> AsQueryable() => this;

    public void CopyTo(TItem[] array, int arrayIndex) => AsEnumerable().ToArray().CopyTo(array, arrayIndex);

    public IEnumerator<TItem> GetEnumerator() => AsEnumerable().GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

    Type IQueryable.ElementType => typeof(TItem);

    Expression IQueryable.Expression => Expression.Constant(this);

    IQueryProvider IQueryable.Provider => new Linq.QueryProvider(Session);
  }
}
