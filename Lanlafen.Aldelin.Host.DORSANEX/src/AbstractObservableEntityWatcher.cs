/*
 * Turns watcher callbacks for one entity type into a single observable stream. Each callback wraps
 * the entity in its own event-args subclass and pushes it through one shared subject, which Listen
 * hands to subscribers.
 */
using Lanlafen.Aldelin.Host.Base;
using System;
using System.Reactive.Subjects;
using Lanlafen.Orm.Model;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class AbstractObservableEntityWatcher<T>:
    IInitializeWatcher<T>,
    IPropertyChangeWatcher<T>,
    IRemovingWatcher<T>
    where T:DORSANEXDomainObject
  {
    private readonly Subject<EntityEventArgs<T>> subject = new Subject<EntityEventArgs<T>>();

    public void OnEntityInitialized(T entity)
    {
      subject.OnNext(new EntityInitializedEventArgs<T>(entity));
    }

    public void OnEntityPropertyChanged(T entity, FieldInfo fieldInfo, object oldValue, object newValue)
    {
      // Changes reported while the entity is not yet initialized publish nothing.
      if (!entity.IsInitialized)
        return;
      subject.OnNext(new PropertyChangedEventArgs<T>(entity, fieldInfo, oldValue, newValue));
    }

    public void OnEntityRemoving(T entity)
    {
      subject.OnNext(new EntityRemovedEventArgs<T>(entity));
    }

    public IObservable<EntityEventArgs<T>> Listen() => subject;
  }
}
