/*
 * Base entity for the domain's persisted objects. It carries the key, a version field and creation
 * stamps, and hooks into the ORM lifecycle. A newly created entity that is not being loaded from
 * storage is stamped with creation time and user on its first initialization. The session's
 * watcher context is then notified if there is one, and OnCreated runs. Later field writes and
 * removals are checked against the read-only and undeletable contracts.
 */
using System;
using Lanlafen.Orm.Model;
using Lanlafen.Orm.Weaving;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Orm;
using Lanlafen.Core;
using System.Reflection;
using DORSANEX.Core.Contracts;
using System.Linq;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class DORSANEXDomainObject : Entity, IDPADomainObject, IIdContainer
  {
    private TransactionalValue<bool> isRemoving;

    [Field, Key]
    [IgnoreReadOnly]
    [IgnoreHistory]
    public long Id
    {
      get;
      private set;
    }

    [Field, Version]
    [IgnoreReadOnly]
    [IgnoreHistory]
    public int VersionId
    {
      get { return GetFieldValue<int>(nameof(VersionId)); }
      private set { SetFieldValue(nameof(VersionId), value); }
    }

    [Field(Nullable = false)]
    [IgnoreReadOnly]
    [IgnoreHistory]
    public DateTime CreatedOn
    {
      get { return GetFieldValue<DateTime>(nameof(CreatedOn)); }
      private set { SetFieldValue(nameof(CreatedOn), value); }
    }

    [Field(Nullable = false)]
    [IgnoreReadOnly]
    [IgnoreHistory]
    public long CreatedBy
    {
      get { return GetFieldValue<long>(nameof(CreatedBy)); }
      private set { SetFieldValue(nameof(CreatedBy), value); }
    }

    /// <summary>
    /// True only once OnRemoving has created the flag and the TransactionalValue reports it as
    /// actual and true; it is false before any removal starts.
    /// </summary>
    protected bool IsRemoving
    {
      get
      {
        return isRemoving != null && isRemoving.IsActual && isRemoving.Value;
      }
    }

    public bool IsInitialized
    {
      get; private set;
    }

    public DORSANEXDomainObject()
    {
    }

    public DORSANEXDomainObject(Session session)
      : base(session)
    {
    }

    protected DORSANEXDomainObject(Session session, EntityState state)
      : base(session, state)
    {
    }

    protected DORSANEXDomainObject(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
      : base(info, context)
    {
    }

    protected override void OnInitialize()
    {
      base.OnInitialize();

      // IsMaterializing excludes entities loaded from storage, and IsInitialized stops a repeated
      // OnInitialize from stamping the creation fields a second time.
      if (!IsMaterializing && !IsInitialized)
      {
        OnCreatedCore();
      }

      IsInitialized = true;
    }

    private void OnCreatedCore()
    {
      SetCreatedByProps();

      var WatcherManagerContext = Session.Extensions.Get<Lanlafen.Aldelin.Host.Base.WatcherManagerContext>();
      WatcherManagerContext?.OnInitialized(this);

      OnCreated();
    }

    private void SetCreatedByProps()
    {
      CreatedOn = DateTime.UtcNow;
      // The user comes from the session's impersonation context, so this records the user the
      // session acts as.
      CreatedBy = Session.GetImpersonationContext().UserId;
    }

    protected virtual void OnCreated()
    {

    }

    protected override void OnSetFieldValue(Lanlafen.Orm.Model.FieldInfo field, object oldValue, object newValue)
    {
      base.OnSetFieldValue(field, oldValue, newValue);

      // Writes made before IsInitialized is set, such as the creation stamps inside OnInitialize,
      // skip the read-only check, and so do writes on removed entities.
      if (!IsInitialized || IsRemoved)
        return;

      if (this is ICanBeReadOnly)
        CanBeReadOnlyManager.ValidateSetFieldValue((ICanBeReadOnly)this, field);
    }

    protected override void OnRemoving()
    {
      // The flag is set before the read-only and undeletable checks, so IsRemoving already reads
      // true while they and the base removal run.
      isRemoving = new TransactionalValue<bool>(Session, () => true);
      ForceCalculation(isRemoving.Value);
      if (this is ICanBeReadOnly)
        CanBeReadOnlyManager.ValidateRemove((ICanBeReadOnly)this);

      // An undeletable entity throws before base.OnRemoving, so the removal stops there.
      if (this is ICanBeUndeletable && ((ICanBeUndeletable)this).Undeletable)
        throw new PredefinedEntityCannotBeDeletedException(Key);

      base.OnRemoving();
    }

    private void ForceCalculation(bool isRemoving)
    {
    }

    #region ToString()

    public override string ToString()
    {
      if (IsRemoved)
      {
        return ResourceManager.GetString("objectXRemoved", Key);
      }
      return AliveObjectToString();
    }

    /// <summary>
    /// Example: a type named Pump with a TitleAttribute named "Water pump" and Id 12 gives "Water
    /// pump (ID=12)". With no title, or an empty one, it gives "Pump (ID=12)". Only attributes
    /// declared on the type itself count, because inherit is false.
    /// </summary>
    protected virtual string AliveObjectToString()
    {
      var type = GetType();
      var titleAttr = type.GetCustomAttributes<TitleAttribute>(false).FirstOrDefault();
      var title = type.Name;
      if (titleAttr != null && !string.IsNullOrEmpty(titleAttr.Name))
      {
        title = titleAttr.Name;
      }
      return $"{title} (ID={Id})";
    }

    #endregion
  }
}
