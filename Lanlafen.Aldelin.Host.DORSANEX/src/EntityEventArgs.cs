/*
 * Event payloads published by the observable watchers: a generic base holds the affected entity,
 * and each callback kind has its own subclass so subscribers can tell events apart by type.
 */
using System;
using Lanlafen.Orm.Model;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public abstract class EntityEventArgs<T>: EventArgs
  {
    public T Entity;

    protected EntityEventArgs(T entity) => Entity = entity;
  }

  public class EntityInitializedEventArgs<T> : EntityEventArgs<T>
  {
    public EntityInitializedEventArgs(T entity) : base(entity)
    {
    }
  }

  public class EntityRemovedEventArgs<T> : EntityEventArgs<T>
  {
    public EntityRemovedEventArgs(T entity) : base(entity)
    {
    }
  }

  public class PropertyChangedEventArgs<T> : EntityEventArgs<T>
  {
    /// <summary>
    /// Identifies the changed field; OldValue and NewValue carry the values before and after the
    /// change, boxed as object.
    /// </summary>
    public FieldInfo FieldInfo;
    public object OldValue;
    public object NewValue;

    public PropertyChangedEventArgs(T entity, FieldInfo fieldInfo, object oldValue, object newValue): base(entity)
    {
      FieldInfo = fieldInfo;
      OldValue = oldValue;
      NewValue = newValue;
    }
  }
}
