// Part of the in-memory stand-in for Lanlafen.Orm: the entities of one Domain, keyed per hierarchy root (ids from one sequence).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Lanlafen.Orm.Model;

namespace Lanlafen.Orm.Internals
{
  internal sealed class Store
  {
    private readonly object sync = new object();
    private readonly Dictionary<Type, SortedDictionary<long, Entity>> byType = new Dictionary<Type, SortedDictionary<long, Entity>>();
    private readonly Dictionary<Key, Entity> byKey = new Dictionary<Key, Entity>();
    private readonly Dictionary<Type, long> counters = new Dictionary<Type, long>();
    private readonly Dictionary<Entity, Dictionary<Model.FieldInfo, Entity>> pairedReferences = new Dictionary<Entity, Dictionary<Model.FieldInfo, Entity>>();

    /// <summary>Registers a new entity: gives it the next key of its hierarchy, live entity sets and field defaults.</summary>
    public Key Add(Entity entity, Session session)
    {
      var typeInfo = entity.TypeInfo;
      Key key;
      lock (sync) {
        // One sequence for every hierarchy, as the ORM's default key generator of long keys gives: an id is unique
        // in the domain, so an entity can be found by id through an interface or base type its hierarchies share.
        counters.TryGetValue(typeof(Entity), out var last);
        counters[typeof(Entity)] = ++last;
        key = new Key(typeInfo.HierarchyRoot, last, typeInfo.UnderlyingType);
      }
      entity.AssignKey(key);
      foreach (var field in typeInfo.Fields) {
        if (field.IsPrimaryKey)
          field.SetRaw(entity, Convert.ChangeType(key.Id, Nullable.GetUnderlyingType(field.ValueType) ?? field.ValueType));
        else if (field.IsEntitySet)
          field.SetRaw(entity, Activator.CreateInstance(field.ValueType, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
            null, new object[] { entity, field }, null));
        else if (field.DefaultValue != null && Equals(field.GetRaw(entity), field.ValueType.IsValueType ? Activator.CreateInstance(field.ValueType) : null))
          field.SetRaw(entity, ConvertDefault(field.DefaultValue, field.ValueType));
      }
      entity.PersistenceState = PersistenceState.New;
      session.Log(entity, created: true);
      Register(entity);
      session.RaiseEntityCreated(entity);
      return key;
    }

    private static object ConvertDefault(object value, Type type)
    {
      var target = Nullable.GetUnderlyingType(type) ?? type;
      if (target.IsInstanceOfType(value))
        return value;
      if (target.IsEnum)
        return Enum.ToObject(target, value);
      if (target == typeof(Guid))
        return Guid.Parse(value.ToString());
      if (target == typeof(TimeSpan))
        return TimeSpan.Parse(value.ToString());
      return Convert.ChangeType(value, target, System.Globalization.CultureInfo.InvariantCulture);
    }

    public void Register(Entity entity)
    {
      lock (sync) {
        if (!byType.TryGetValue(entity.GetType(), out var entities))
          byType[entity.GetType()] = entities = new SortedDictionary<long, Entity>();
        entities[entity.Key.Id] = entity;
        byKey[entity.Key] = entity;
        if (entity.TypeInfo.Fields.Any() && entity.TypeInfo.HasReferencePairs && !pairedReferences.ContainsKey(entity))
          pairedReferences[entity] = ReadPairs(entity);
        entity.IsRegistered = true;
        entity.IsRemoved = false;
      }
    }

    public void Unregister(Entity entity)
    {
      lock (sync) {
        if (byType.TryGetValue(entity.GetType(), out var entities))
          entities.Remove(entity.Key.Id);
        byKey.Remove(entity.Key);
        pairedReferences.Remove(entity);
        entity.IsRegistered = false;
      }
    }

    public Entity Find(Key key)
    {
      lock (sync)
        if (byKey.TryGetValue(key, out var entity))
          return entity;
      // A key made for an interface or a base class above the hierarchy roots: the entity of that id that implements it.
      if (key.Hierarchy.IsDefined(typeof(HierarchyRootAttribute), false))
        return null;
      return All(key.Hierarchy).FirstOrDefault(e => e.Key.Id == key.Id);
    }

    /// <summary>Every live entity whose type is assignable to <paramref name="type"/>, in key order.</summary>
    public Entity[] All(Type type)
    {
      List<Entity[]> parts;
      lock (sync)
        parts = byType.Where(pair => type.IsAssignableFrom(pair.Key) && pair.Value.Count > 0)
          .Select(pair => pair.Value.Values.ToArray())
          .ToList();
      if (parts.Count == 0)
        return Array.Empty<Entity>();
      if (parts.Count == 1)
        return parts[0];
      return parts.SelectMany(p => p).OrderBy(e => e.Key.Hierarchy.FullName).ThenBy(e => e.Key.Id).ToArray();
    }

    /// <summary>The concrete types that have stored entities.</summary>
    public Type[] StoredTypes()
    {
      lock (sync)
        return byType.Where(p => p.Value.Count > 0).Select(p => p.Key).ToArray();
    }

    public Entity[] OfExactType(Type type)
    {
      lock (sync)
        return byType.TryGetValue(type, out var entities) ? entities.Values.ToArray() : Array.Empty<Entity>();
    }

    /// <summary>
    /// Brings reference-to-reference pairs in step: a side whose value changed since the last look makes the other
    /// side follow. Auto-property setters can't be watched, so this runs before queries and commits.
    /// </summary>
    public void FlushPairs()
    {
      KeyValuePair<Entity, Dictionary<Model.FieldInfo, Entity>>[] tracked;
      lock (sync) {
        if (pairedReferences.Count == 0)
          return;
        tracked = pairedReferences.ToArray();
      }
      foreach (var (entity, known) in tracked) {
        foreach (var (field, oldTarget) in known.ToArray()) {
          var current = Runtime.GetReference(entity, field);
          if (ReferenceEquals(current, oldTarget))
            continue;
          known[field] = current;
          var pair = field.Association.PairField;
          if (oldTarget != null && !oldTarget.IsRemoved && ReferenceEquals(Runtime.GetReference(oldTarget, pair), entity))
            Runtime.SetRawTracked(oldTarget, pair, null);
          if (current != null && !ReferenceEquals(Runtime.GetReference(current, pair), entity)) {
            // The new partner's former partner lets go of it, as a woven setter does.
            var previous = Runtime.GetReference(current, pair);
            if (previous != null && !previous.IsRemoved && ReferenceEquals(Runtime.GetReference(previous, field), current))
              Runtime.SetRawTracked(previous, field, null);
            Runtime.SetRawTracked(current, pair, entity);
          }
        }
      }
    }

    /// <summary>Records a reference-pair value the stand-in itself has set, so FlushPairs won't treat it as a change.</summary>
    public void NotePair(Entity entity, Model.FieldInfo field, Entity value)
    {
      lock (sync)
        if (pairedReferences.TryGetValue(entity, out var known) && known.ContainsKey(field))
          known[field] = value;
    }

    private static Dictionary<Model.FieldInfo, Entity> ReadPairs(Entity entity)
    {
      var result = new Dictionary<Model.FieldInfo, Entity>();
      foreach (var field in entity.TypeInfo.Fields)
        if (field.IsEntity && field.Association?.PairField is { IsEntity: true })
          result[field] = Runtime.GetReference(entity, field);
      return result;
    }
  }
}
