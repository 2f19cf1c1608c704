/*
 * Entity set that refuses to add, remove or clear items while its owning entity reports itself
 * read-only. Each of the three change hooks first runs the base hook, then passes the set's field
 * to CanBeReadOnlyManager.ValidateSetFieldValue. The set also reports its owner's read-only state
 * and adds positional indexing.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using Lanlafen.Orm;
using Lanlafen.Orm.Weaving;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  [EntitySetType]
  public class DORSANEXEntitySet<T> : EntitySet<T>, ICanBeReadOnly
    where T : IDPADomainObject, IEntity
  {
    bool ICanBeReadOnly.IsReadOnly
    {
      get
      {
        // An owner that does not implement ICanBeReadOnly makes the set report false, and its
        // changes are never validated.
        if (Owner is ICanBeReadOnly canBeReadOnly)
          return canBeReadOnly.IsReadOnly;
        return false;
      }
    }

    public new T this[int i]
    {
      get
      {
        if (i < 0 || i >= Count)
          throw new ArgumentOutOfRangeException(nameof(i));

        // Walks the enumeration up to position i, so a lookup costs time linear in i; for example,
        // index 3 of a five-item set yields the fourth item.
        return AsEnumerable().ElementAt(i);
      }
    }

    protected override void OnAdding(Entity item)
    {
      base.OnAdding(item);
      if(Owner is ICanBeReadOnly canBeReadOnly)
        CanBeReadOnlyManager.ValidateSetFieldValue(canBeReadOnly, Field);
    }

    protected override void OnClearing()
    {
      base.OnClearing();
      if (Owner is ICanBeReadOnly canBeReadOnly)
        CanBeReadOnlyManager.ValidateSetFieldValue(canBeReadOnly, Field);
    }

    protected override void OnRemoving(Entity item)
    {
      base.OnRemoving(item);
      if (Owner is ICanBeReadOnly canBeReadOnly)
        CanBeReadOnlyManager.ValidateSetFieldValue(canBeReadOnly, Field);
    }

    #region Ctor's
    protected DORSANEXEntitySet(Entity owner, Orm.Model.FieldInfo field) : base(owner, field)
    {
    }

    protected DORSANEXEntitySet(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
    }
    #endregion
  }
}
