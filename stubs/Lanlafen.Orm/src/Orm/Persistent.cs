// Stands in for Lanlafen.Orm's persistent object base classes (Persistent, Entity, Structure, IEntity, Key,
// EntityState). Entities live in memory in their Domain; both plain [Field] auto-properties and the woven form
// (GetFieldValue/SetFieldValue property bodies, Initialize(typeof(X)) constructors) are stored.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using Lanlafen.Orm.Internals;
using Lanlafen.Orm.Model;

namespace Lanlafen.Orm
{
  /// <summary>Base of everything stored: entities and structures.</summary>
  public abstract class Persistent
  {
    private Session session;

    internal Dictionary<string, object> WovenValues { get; } = new Dictionary<string, object>();

    /// <summary>The session in use: the active one of the same domain, else the one the object was made in.</summary>
    public Session Session
    {
      get {
        var current = Session.Current;
        if (current != null && session != null && current.Domain == session.Domain)
          return current;
        return session;
      }
    }

    internal Session OwnerSession => session;

    public TypeInfo TypeInfo => TypeInfo.GetTypeInfo(GetType());

    /// <summary>Always false: the in-memory store never loads objects from storage.</summary>
    protected bool IsMaterializing => false;

    /// <summary>Reads or writes a field by name through the field accessors.</summary>
    public object this[string fieldName]
    {
      get => GetFieldValue(fieldName);
      set => SetFieldValue(fieldName, value);
    }

    internal void AttachTo(Session owner) => session = owner;

    #region Field access

    public T GetFieldValue<T>([CallerMemberName] string fieldName = null)
      => (T)GetFieldValue(TypeInfo.Fields[fieldName]);

    public T GetFieldValue<T>(Model.FieldInfo field) => (T)GetFieldValue(field);

    public object GetFieldValue(string fieldName) => GetFieldValue(TypeInfo.Fields[fieldName]);

    /// <summary>Reads a property of the object by name, persistent or not.</summary>
    public T GetProperty<T>(string propertyName)
    {
      var property = GetType().GetProperty(propertyName, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic)
        ?? throw new ArgumentException($"Property '{propertyName}' is not found in {GetType().Name}.", nameof(propertyName));
      return (T)property.GetValue(this);
    }

    /// <summary>Writes a property of the object by name, persistent (through its field) or not, whatever its setter's access.</summary>
    public void SetProperty<T>(string propertyName, T value)
    {
      if (TypeInfo.Fields.TryGetValue(propertyName, out var field)) {
        SetFieldValue(field, (object)value);
        return;
      }
      var property = GetType().GetProperty(propertyName, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic)
        ?? throw new ArgumentException($"Property '{propertyName}' is not found in {GetType().Name}.", nameof(propertyName));
      property.SetValue(this, value);
    }

    public object GetFieldValue(Model.FieldInfo field)
    {
      var value = field.GetRaw(this);
      if (value is Entity target)
        target.Touch();
      return value;
    }

    /// <summary>Writes a field by name. (The last parameter only keeps this overload apart from the named one.)</summary>
    public void SetFieldValue<T>(T value, [CallerMemberName] string fieldName = null, bool byCallerName = true)
      => SetFieldValue(TypeInfo.Fields[fieldName], (object)value);

    public void SetFieldValue<T>(string fieldName, T value) => SetFieldValue(TypeInfo.Fields[fieldName], (object)value);

    public void SetFieldValue<T>(Model.FieldInfo field, T value) => SetFieldValue(field, (object)value);

    public void SetFieldValue(Model.FieldInfo field, object value)
    {
      var oldValue = field.GetRaw(this);
      Exception error = null;
      try {
        Runtime.SetField(this, field, value);
        OnSetFieldValue(field, oldValue, value);
      }
      catch (Exception e) {
        error = e;
        throw;
      }
      finally {
        if (this is Entity entity)
          entity.Session?.RaiseFieldValueSetCompleted(entity, field, oldValue, value, error);
      }
    }

    protected virtual void OnSetFieldValue(Model.FieldInfo field, object oldValue, object newValue)
    {
    }

    #endregion

    #region Initialization

    /// <summary>Woven constructors call this with their own type; the most derived one completes initialization.</summary>
    protected void Initialize(Type ctorType)
    {
      if (ctorType != GetType())
        return;
      CompleteInitialization();
    }

    /// <summary>Woven constructors report a failure here before rethrowing it; nothing is left to undo in memory.</summary>
    protected void InitializationError(Type ctorType, Exception error)
    {
    }

    internal void CompleteInitialization()
    {
      OnInitialize();
    }

    protected virtual void OnInitialize()
    {
    }

    #endregion

    /// <summary>Checks this object's field constraints.</summary>
    public void Validate()
    {
      var errors = Validator.Validate(this);
      if (errors.Count > 0)
        throw new Validation.ValidationFailedException(errors);
    }

    internal Persistent()
    {
    }
  }

  /// <summary>Marker of a stored entity, implemented by entity classes and entity interfaces.</summary>
  public interface IEntity
  {
    Key Key { get; }

    bool IsRemoved { get; }

    Session Session { get; }

    TypeInfo TypeInfo { get; }

    int TypeId { get; }

    object this[string fieldName] { get; set; }

    void Remove();

    void Lock(LockMode lockMode, LockBehavior lockBehavior);
  }

  /// <summary>State handed to the materialization constructor; the in-memory store never materializes.</summary>
  public sealed class EntityState
  {
    private EntityState()
    {
    }
  }

  /// <summary>An object with identity, a long key and a life in one domain's store.</summary>
  public abstract class Entity : Persistent, IEntity
  {
    private Key key;

    public Key Key => key;

    public int TypeId => TypeInfo.TypeId;

    public bool IsRemoved { get; internal set; }

    internal PersistenceState PersistenceState { get; set; }

    internal bool IsRegistered { get; set; }

    /// <summary>The auto-property values last reported by a field-change event (null: not logged yet), one for all sessions as they share the entity.</summary>
    internal object[] Reported;

    protected Entity()
      : this(Session.Demand())
    {
    }

    protected Entity(Session session)
    {
      if (session == null)
        throw new InvalidOperationException("Session is not active.");
      AttachTo(session);
      key = session.Domain.Store.Add(this, session);
      if (!TypeInfo.IsWoven)
        CompleteInitialization();
    }

    /// <summary>Materialization constructor of woven entities; never called by the in-memory store.</summary>
    protected Entity(Session session, EntityState state)
    {
      throw new NotSupportedException("The in-memory store does not materialize entities.");
    }

    protected Entity(EntityState state)
    {
      throw new NotSupportedException("The in-memory store does not materialize entities.");
    }

    protected Entity(SerializationInfo info, StreamingContext context)
    {
      throw new NotSupportedException("The in-memory store does not deserialize entities.");
    }

    internal void AssignKey(Key value) => key = value;

    internal void Touch() => Runtime.Touch(this);

    /// <summary>Removes the entity, applying the association rules of every reference to and from it.</summary>
    public void Remove() => Runtime.Remove(Session ?? OwnerSession, new[] { this });

    protected virtual void OnRemoving()
    {
    }

    protected virtual void OnRemove()
    {
    }

    internal void CallOnRemoving() => OnRemoving();

    internal void CallOnRemove() => OnRemove();

    /// <summary>Locks are a no-op: the in-memory store serializes its own changes.</summary>
    public void Lock(LockMode lockMode, LockBehavior lockBehavior)
    {
      if (IsRemoved)
        throw new InvalidOperationException($"Entity '{Key}' is removed.");
    }

    public override string ToString() => Key?.ToString() ?? GetType().Name;
  }

  internal enum PersistenceState
  {
    Synchronized = 0,
    New = 1,
    Modified = 2,
    Removed = 3,
  }

  public enum LockMode
  {
    Exclusive = 1,
    Update = 2,
  }

  public enum LockBehavior
  {
    Wait = 0,
  }

  /// <summary>A value object stored inside an entity field.</summary>
  public abstract class Structure : Persistent
  {
    protected Structure()
    {
    }

    protected Structure(Session session)
    {
      AttachTo(session);
    }
  }

  /// <summary>Identity of an entity: its hierarchy and long id.</summary>
  public sealed class Key : IEquatable<Key>
  {
    public Type Hierarchy { get; }

    /// <summary>The key's values; keys of the in-memory store have exactly one, the long id.</summary>
    public KeyValueTuple Value { get; }

    internal long Id { get; }

    /// <summary>The type the key was made for: the entity's own class, or the type a caller named in Create.</summary>
    public TypeInfo TypeInfo { get; }

    internal Key(Type hierarchy, long value, Type type)
    {
      Hierarchy = hierarchy;
      Id = value;
      Value = new KeyValueTuple(value);
      TypeInfo = TypeInfo.GetTypeInfo(type);
    }

    public static Key Create<T>(Domain domain, params object[] values) where T : IEntity
      => Create(domain, typeof(T), values);

    public static Key Create(Domain domain, Type type, params object[] values)
    {
      if (values == null || values.Length != 1)
        throw new ArgumentException("Keys of the in-memory store have exactly one long value.", nameof(values));
      return new Key(TypeInfo.GetTypeInfo(type).HierarchyRoot, Convert.ToInt64(values[0]), type);
    }

    public bool Equals(Key other) => other is not null && other.Hierarchy == Hierarchy && other.Id == Id;

    public override bool Equals(object obj) => Equals(obj as Key);

    public override int GetHashCode() => HashCode.Combine(Hierarchy, Id);

    public static bool operator ==(Key left, Key right) => left is null ? right is null : left.Equals(right);

    public static bool operator !=(Key left, Key right) => !(left == right);

    public override string ToString() => $"{Hierarchy.Name}, ({Id})";
  }

  /// <summary>The values of a key, read by position.</summary>
  public sealed class KeyValueTuple
  {
    private readonly object[] values;

    internal KeyValueTuple(params object[] values)
    {
      this.values = values;
    }

    public int Count => values.Length;

    public T GetValue<T>(int fieldIndex) => (T)Convert.ChangeType(values[fieldIndex], Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T));

    public override string ToString() => string.Join(", ", values);
  }
}
