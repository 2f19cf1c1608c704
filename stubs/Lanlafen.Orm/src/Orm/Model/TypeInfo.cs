// Stands in for Lanlafen.Orm.Model (TypeInfo, FieldInfo, AssociationInfo, DomainModel): the ORM's view of the
// entity classes, built here by reflection over their [Field]/[Key]/[Association]/[Index] attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Lanlafen.Orm.Internals;
using Lanlafen.Orm.Validation;

namespace Lanlafen.Orm.Model
{
  /// <summary>Describes one persistent type (entity, entity interface or structure).</summary>
  public sealed class TypeInfo
  {
    private static readonly Dictionary<Type, TypeInfo> cache = new Dictionary<Type, TypeInfo>();
    private static readonly object sync = new object();
    private static int typeIdCounter = 100;

    private readonly FieldInfoCollection fields = new FieldInfoCollection();
    private readonly List<(IndexAttribute Attribute, Type DeclaringType)> indexes = new List<(IndexAttribute, Type)>();
    private bool associationsResolved;
    private bool? isWoven;

    public Type UnderlyingType { get; }

    public string Name => UnderlyingType.Name;

    public int TypeId { get; }

    public bool IsAbstract => UnderlyingType.IsAbstract && !UnderlyingType.IsInterface;

    public bool IsInterface => UnderlyingType.IsInterface;

    public bool IsEntity => typeof(Entity).IsAssignableFrom(UnderlyingType);

    public bool IsStructure => typeof(Structure).IsAssignableFrom(UnderlyingType);

    public FieldInfoCollection Fields
    {
      get {
        EnsureAssociations();
        return fields;
      }
    }

    /// <summary>The class carrying [HierarchyRoot] above this type (or the type itself); keys are counted per root.</summary>
    public Type HierarchyRoot { get; }

    /// <summary>Every known non-abstract type assignable to this one (itself included when concrete).</summary>
    public IEnumerable<TypeInfo> AllImplementors
    {
      get {
        TypeInfo[] known;
        lock (sync)
          known = cache.Values.ToArray();
        return known.Where(t => t != this && !t.IsInterface && UnderlyingType.IsAssignableFrom(t.UnderlyingType)).ToArray();
      }
    }

    /// <summary>Every known class derived from this one, abstract ones included.</summary>
    public IEnumerable<TypeInfo> AllDescendants
    {
      get {
        TypeInfo[] known;
        lock (sync)
          known = cache.Values.ToArray();
        return known.Where(t => t.UnderlyingType.IsSubclassOf(UnderlyingType)).ToArray();
      }
    }

    internal IReadOnlyList<(IndexAttribute Attribute, Type DeclaringType)> Indexes => indexes;

    internal FieldInfo KeyField { get; private set; }

    internal FieldInfo VersionField { get; private set; }

    /// <summary>True when the class's own constructors call Persistent.Initialize, as woven entities do.</summary>
    internal bool IsWoven => isWoven ??= WeavingDetector.CallsInitialize(UnderlyingType);

    internal bool HasConstraints { get; private set; }

    internal bool HasReferencePairs { get; private set; }

    private TypeInfo(Type type, int typeId)
    {
      UnderlyingType = type;
      TypeId = typeId;
      for (var t = type; t != null && t != typeof(object); t = t.BaseType)
        if (t.IsDefined(typeof(HierarchyRootAttribute), false))
          HierarchyRoot = t;
      if (HierarchyRoot == null)
        HierarchyRoot = type;
    }

    public static TypeInfo GetTypeInfo(Type type)
    {
      if (type == null)
        throw new ArgumentNullException(nameof(type));
      lock (sync) {
        if (cache.TryGetValue(type, out var result))
          return result;
        result = new TypeInfo(type, ++typeIdCounter);
        cache[type] = result;
        result.Build();
        return result;
      }
    }

    private void Build()
    {
      var seen = new HashSet<string>();
      foreach (var property in PersistentProperties(UnderlyingType)) {
        var fieldAttribute = property.GetCustomAttribute<FieldAttribute>(true);
        var interfaceProperty = fieldAttribute == null ? FindInterfaceFieldProperty(property) : null;
        if (fieldAttribute == null && interfaceProperty == null)
          continue;
        var name = property.Name.Contains('.') ? property.Name.Substring(property.Name.LastIndexOf('.') + 1) : property.Name;
        if (!seen.Add(name))
          continue;
        var field = new FieldInfo(this, property, interfaceProperty, name);
        fields.Add(field);
        if (field.IsPrimaryKey && KeyField == null)
          KeyField = field;
        if (field.IsVersion && VersionField == null)
          VersionField = field;
        if (field.Constraints.Count > 0)
          HasConstraints = true;
      }
      var indexSources = new List<Type>();
      for (var t = UnderlyingType; t != null && t != typeof(object); t = t.BaseType)
        indexSources.Add(t);
      indexSources.AddRange(UnderlyingType.GetInterfaces());
      foreach (var source in indexSources)
        indexes.AddRange(source.GetCustomAttributes<IndexAttribute>(false).Select(a => (a, source)));
    }

    private static IEnumerable<PropertyInfo> PersistentProperties(Type type)
    {
      const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
      if (type.IsInterface) {
        foreach (var p in type.GetProperties(flags))
          yield return p;
        foreach (var i in type.GetInterfaces())
          foreach (var p in i.GetProperties(flags))
            yield return p;
        yield break;
      }
      // Most derived first, so an override or a new property hides the one below it.
      for (var t = type; t != null && t != typeof(Persistent) && t != typeof(object); t = t.BaseType)
        foreach (var p in t.GetProperties(flags))
          if (p.GetIndexParameters().Length == 0)
            yield return p;
    }

    private PropertyInfo FindInterfaceFieldProperty(PropertyInfo property)
    {
      if (UnderlyingType.IsInterface)
        return null;
      var getter = property.GetMethod;
      if (getter == null)
        return null;
      foreach (var iface in UnderlyingType.GetInterfaces()) {
        if (!typeof(IEntity).IsAssignableFrom(iface) || iface == typeof(IEntity))
          continue;
        var map = UnderlyingType.GetInterfaceMap(iface);
        for (var i = 0; i < map.TargetMethods.Length; i++) {
          // By handle: the map reflects the getter through this type, the property through the type declaring it.
          if (map.TargetMethods[i].MethodHandle != getter.MethodHandle)
            continue;
          var ifaceProperty = iface.GetProperties().FirstOrDefault(p => p.GetMethod == map.InterfaceMethods[i]);
          if (ifaceProperty != null && ifaceProperty.IsDefined(typeof(FieldAttribute), true))
            return ifaceProperty;
        }
      }
      return null;
    }

    private void EnsureAssociations()
    {
      if (associationsResolved)
        return;
      lock (sync) {
        if (associationsResolved)
          return;
        associationsResolved = true;
        foreach (var field in fields)
          if (field.IsEntity || field.IsEntitySet) {
            field.ResolveAssociation();
            if (field.IsEntity && field.Association.PairField != null && field.Association.PairField.IsEntity)
              HasReferencePairs = true;
          }
      }
    }

    internal IEnumerable<FieldInfo> RawFields => fields;

    internal bool TryGetRawField(string name, out FieldInfo field) => fields.TryGetValue(name, out field);

    internal static TypeInfo[] Known()
    {
      lock (sync)
        return cache.Values.ToArray();
    }

    public override string ToString() => UnderlyingType.FullName;
  }

  /// <summary>Describes one persistent field and gives raw access to its stored value.</summary>
  public sealed class FieldInfo
  {
    private readonly System.Reflection.FieldInfo backingField;

    public string Name { get; }

    public TypeInfo DeclaringType { get; }

    public TypeInfo ReflectedType => DeclaringType;

    public PropertyInfo UnderlyingProperty { get; }

    public Type ValueType { get; }

    /// <summary>Item type of an entity set field, else null.</summary>
    public Type ItemType { get; }

    /// <summary>The field this one is nested in; fields of this stand-in are never nested.</summary>
    public FieldInfo Parent => null;

    public bool IsPrimaryKey { get; }

    public bool IsVersion { get; }

    public bool IsEntity { get; }

    public bool IsEntitySet { get; }

    public bool IsStructure { get; }

    public bool IsPrimitive => !IsEntity && !IsEntitySet && !IsStructure;

    public bool IsEnum => ValueType.IsEnum;

    public bool IsNullable { get; }

    public int? Length { get; }

    internal object DefaultValue { get; }

    internal AssociationAttribute AssociationAttribute { get; }

    internal IReadOnlyList<PropertyValidator> Constraints { get; }

    public AssociationInfo Association { get; private set; }

    public IEnumerable<AssociationInfo> Associations => Association == null ? Array.Empty<AssociationInfo>() : new[] { Association };

    internal FieldInfo(TypeInfo declaringType, PropertyInfo property, PropertyInfo interfaceProperty, string name)
    {
      DeclaringType = declaringType;
      UnderlyingProperty = property;
      Name = name;
      ValueType = property.PropertyType;
      var source = interfaceProperty ?? property;
      var fieldAttribute = source.GetCustomAttribute<FieldAttribute>(true);
      IsPrimaryKey = property.IsDefined(typeof(KeyAttribute), true) || source.IsDefined(typeof(KeyAttribute), true);
      IsVersion = property.IsDefined(typeof(VersionAttribute), true) || source.IsDefined(typeof(VersionAttribute), true);
      IsEntity = typeof(IEntity).IsAssignableFrom(ValueType);
      IsEntitySet = typeof(EntitySetBase).IsAssignableFrom(ValueType);
      IsStructure = typeof(Structure).IsAssignableFrom(ValueType);
      if (IsEntitySet)
        for (var t = ValueType; t != null; t = t.BaseType)
          if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(EntitySet<>)) {
            ItemType = t.GetGenericArguments()[0];
            break;
          }
      IsNullable = fieldAttribute?.nullable ?? (!ValueType.IsValueType || System.Nullable.GetUnderlyingType(ValueType) != null);
      Length = fieldAttribute != null && fieldAttribute.Length > 0 ? fieldAttribute.Length : null;
      DefaultValue = fieldAttribute?.DefaultValue;
      AssociationAttribute = property.GetCustomAttribute<AssociationAttribute>(true) ?? source.GetCustomAttribute<AssociationAttribute>(true);
      Constraints = property.GetCustomAttributes<PropertyValidator>(true)
        .Concat(interfaceProperty?.GetCustomAttributes<PropertyValidator>(true) ?? Array.Empty<PropertyValidator>())
        .ToArray();
      if (!property.DeclaringType.IsInterface)
        backingField = property.DeclaringType.GetField("<" + property.Name + ">k__BackingField",
          BindingFlags.Instance | BindingFlags.NonPublic);
    }

    /// <summary>A plain auto-property: set without the stand-in seeing it, so its changes are found by comparing.</summary>
    internal bool IsAutoProperty => backingField != null;

    /// <summary>Reads the stored value: an auto-property's backing field, or the value kept by GetFieldValue/SetFieldValue.</summary>
    internal object GetRaw(Persistent owner)
    {
      if (backingField != null)
        return backingField.GetValue(owner);
      lock (owner.WovenValues)
        if (owner.WovenValues.TryGetValue(Name, out var value))
          return value;
      return ValueType.IsValueType ? Activator.CreateInstance(ValueType) : null;
    }

    /// <summary>Writes the stored value with no events and no checks.</summary>
    internal void SetRaw(Persistent owner, object value)
    {
      if (backingField != null)
        backingField.SetValue(owner, value);
      else
        lock (owner.WovenValues)
          owner.WovenValues[Name] = value;
    }

    internal void ResolveAssociation()
    {
      var targetType = IsEntitySet ? ItemType : ValueType;
      FieldInfo pair = null;
      var attribute = AssociationAttribute;
      if (!string.IsNullOrEmpty(attribute?.PairTo))
        TypeInfo.GetTypeInfo(targetType).TryGetRawField(attribute.PairTo, out pair);
      else {
        // The other side may name this field as its pair.
        foreach (var candidate in TypeInfo.GetTypeInfo(targetType).RawFields) {
          if ((candidate.IsEntity || candidate.IsEntitySet) && candidate.AssociationAttribute?.PairTo == Name) {
            var back = candidate.IsEntitySet ? candidate.ItemType : candidate.ValueType;
            if (back.IsAssignableFrom(DeclaringType.UnderlyingType) || DeclaringType.UnderlyingType.IsAssignableFrom(back)) {
              pair = candidate;
              break;
            }
          }
        }
      }
      var pairAttribute = pair?.AssociationAttribute;
      // A pair's parent is the side holding the entity set, or of two references the side stating PairTo. What either
      // side states as OnOwnerRemove or OnTargetRemove tells what removing the parent does to the child (the strongest
      // of them: Cascade, then Deny, then Clear); removing the child only clears the parent's side. Two paired sets read
      // their own rules, a side with none mirroring the rule its pair states for the other direction.
      bool? isParent = pair == null || IsEntitySet && pair.IsEntitySet ? null : IsEntitySet || pair.IsEntity && !string.IsNullOrEmpty(attribute?.PairTo);
      var parentRemove = new[] { attribute?.onOwnerRemove, attribute?.onTargetRemove, pairAttribute?.onOwnerRemove, pairAttribute?.onTargetRemove }
        .Where(a => a is OnRemoveAction.Cascade or OnRemoveAction.Deny or OnRemoveAction.Clear)
        .OrderBy(a => a == OnRemoveAction.Cascade ? 0 : a == OnRemoveAction.Deny ? 1 : 2).FirstOrDefault();
      var onOwnerRemove = isParent == true ? parentRemove ?? OnRemoveAction.None : isParent == false ? OnRemoveAction.None
        : attribute?.onOwnerRemove ?? pairAttribute?.onTargetRemove ?? OnRemoveAction.None;
      var onTargetRemove = isParent == true ? OnRemoveAction.Clear : isParent == false ? parentRemove ?? OnRemoveAction.Deny
        : attribute?.onTargetRemove ?? pairAttribute?.onOwnerRemove ?? (IsEntitySet ? OnRemoveAction.Clear : OnRemoveAction.Deny);
      if (onOwnerRemove == OnRemoveAction.Default)
        onOwnerRemove = OnRemoveAction.None;
      if (onTargetRemove == OnRemoveAction.Default)
        onTargetRemove = IsEntitySet ? OnRemoveAction.Clear : OnRemoveAction.Deny;
      // With no parent and child (a reference or a set alone, or two paired sets) the rules act on the link: removing
      // the owner drops its reference or its set's links and leaves the targets, removing a target drops the links a
      // set holds to it (a reference's owner gets the rule); Deny refuses either while the link stands.
      if (isParent == null && onOwnerRemove != OnRemoveAction.Deny)
        onOwnerRemove = OnRemoveAction.None;
      if (isParent == null && IsEntitySet && onTargetRemove != OnRemoveAction.Deny)
        onTargetRemove = OnRemoveAction.Clear;
      Association = new AssociationInfo(this, targetType, pair, onOwnerRemove, onTargetRemove);
    }

    public override string ToString() => DeclaringType.Name + "." + Name;
  }

  /// <summary>One side of an association between entities.</summary>
  public sealed class AssociationInfo
  {
    public FieldInfo OwnerField { get; }

    public Type TargetType { get; }

    /// <summary>The field on the other side that this one is kept in step with, or null.</summary>
    public FieldInfo PairField { get; }

    public OnRemoveAction OnOwnerRemove { get; }

    public OnRemoveAction OnTargetRemove { get; }

    internal AssociationInfo(FieldInfo ownerField, Type targetType, FieldInfo pairField, OnRemoveAction onOwnerRemove, OnRemoveAction onTargetRemove)
    {
      OwnerField = ownerField;
      TargetType = targetType;
      PairField = pairField;
      OnOwnerRemove = onOwnerRemove;
      OnTargetRemove = onTargetRemove;
    }
  }

  public sealed class FieldInfoCollection : IEnumerable<FieldInfo>
  {
    private readonly List<FieldInfo> list = new List<FieldInfo>();
    private readonly Dictionary<string, FieldInfo> byName = new Dictionary<string, FieldInfo>();

    internal void Add(FieldInfo field)
    {
      list.Add(field);
      byName[field.Name] = field;
    }

    public int Count => list.Count;

    public FieldInfo this[string name] => byName.TryGetValue(name, out var field) ? field : throw new ArgumentException($"Field '{name}' is not found.", nameof(name));

    public bool Contains(string name) => byName.ContainsKey(name);

    public bool TryGetValue(string name, out FieldInfo field) => byName.TryGetValue(name, out field);

    public IEnumerator<FieldInfo> GetEnumerator() => list.GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
  }

  /// <summary>The types a domain knows.</summary>
  public sealed class DomainModel
  {
    public TypeInfoCollection Types { get; } = new TypeInfoCollection();
  }

  public sealed class TypeInfoCollection : IEnumerable<TypeInfo>
  {
    private readonly List<TypeInfo> list = new List<TypeInfo>();
    private readonly HashSet<Type> types = new HashSet<Type>();

    internal void Add(TypeInfo type)
    {
      lock (list)
        if (types.Add(type.UnderlyingType))
          list.Add(type);
    }

    public int Count => list.Count;

    public TypeInfo this[Type type] => TryGetValue(type, out var result) ? result : throw new ArgumentException($"Type '{type}' is not registered in the domain model.", nameof(type));

    public bool Contains(Type type)
    {
      lock (list)
        return types.Contains(type);
    }

    public bool TryGetValue(Type type, out TypeInfo typeInfo)
    {
      typeInfo = Contains(type) ? TypeInfo.GetTypeInfo(type) : null;
      return typeInfo != null;
    }

    /// <summary>The registered type of that name (the class name without namespace).</summary>
    public bool TryGetValue(string name, out TypeInfo typeInfo)
    {
      lock (list)
        typeInfo = list.FirstOrDefault(t => t.Name == name);
      return typeInfo != null;
    }

    public IEnumerator<TypeInfo> GetEnumerator()
    {
      lock (list)
        return list.ToList().GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
  }
}
