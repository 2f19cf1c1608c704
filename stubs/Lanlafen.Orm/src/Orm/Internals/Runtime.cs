// Part of the in-memory stand-in for Lanlafen.Orm: field writes, entity set changes and removal with the
// association rules (OnOwnerRemove/OnTargetRemove: Cascade, Clear, Deny, None).
using System;
using System.Collections.Generic;
using System.Linq;
using Lanlafen.Orm.Model;

namespace Lanlafen.Orm.Internals
{
  internal static class Runtime
  {
    public static Session ActingSession(Entity entity)
    {
      var owner = entity.OwnerSession;
      var current = Session.Current;
      if (current != null && owner != null && current.Domain == owner.Domain)
        return current;
      return owner;
    }

    /// <summary>Keeps the entity's values so a rollback of the acting session's transaction can restore them.</summary>
    public static void Touch(Entity entity) => ActingSession(entity)?.Log(entity, created: false);

    public static Entity GetReference(Entity entity, Model.FieldInfo field) => field.GetRaw(entity) as Entity;

    public static void SetRawTracked(Entity entity, Model.FieldInfo field, Entity value)
    {
      Touch(entity);
      field.SetRaw(entity, value);
      entity.Session.Domain.Store.NotePair(entity, field, value);
      MarkModified(entity);
    }

    private static void MarkModified(Entity entity)
    {
      if (entity.PersistenceState == PersistenceState.Synchronized)
        entity.PersistenceState = PersistenceState.Modified;
    }

    public static void SetField(Persistent target, Model.FieldInfo field, object value)
    {
      if (target is not Entity entity) {
        field.SetRaw(target, value);
        return;
      }
      if (entity.IsRemoved)
        throw new InvalidOperationException($"Entity '{entity.Key}' is removed.");
      Touch(entity);
      var pair = field.IsEntity ? field.Association?.PairField : null;
      if (pair != null && pair.IsEntity) {
        var oldTarget = GetReference(entity, field);
        var newTarget = value as Entity;
        field.SetRaw(entity, value);
        entity.Session.Domain.Store.NotePair(entity, field, newTarget);
        if (!ReferenceEquals(oldTarget, newTarget)) {
          if (oldTarget != null && ReferenceEquals(GetReference(oldTarget, pair), entity))
            SetRawTracked(oldTarget, pair, null);
          if (newTarget != null) {
            var previous = GetReference(newTarget, pair);
            if (previous != null && !ReferenceEquals(previous, entity) && ReferenceEquals(GetReference(previous, field), newTarget))
              SetRawTracked(previous, field, null);
            SetRawTracked(newTarget, pair, entity);
          }
        }
      }
      else
        field.SetRaw(entity, value);
      MarkModified(entity);
    }

    public static void AddToSet(EntitySetBase set, Entity item, bool mirror)
    {
      var pairReference = set.PairReference;
      if (pairReference != null) {
        item.SetFieldValue(pairReference, set.Owner);
        return;
      }
      Touch(set.Owner);
      lock (set.Items)
        if (!set.Items.Contains(item))
          set.Items.Add(item);
      MarkModified(set.Owner);
      var pairSet = set.PairSet;
      if (mirror && pairSet != null && pairSet.GetRaw(item) is EntitySetBase other)
        AddToSet(other, set.Owner, false);
    }

    public static void RemoveFromSet(EntitySetBase set, Entity item, bool mirror)
    {
      var pairReference = set.PairReference;
      if (pairReference != null) {
        if (ReferenceEquals(GetReference(item, pairReference), set.Owner))
          item.SetFieldValue(pairReference, null);
        return;
      }
      Touch(set.Owner);
      lock (set.Items)
        set.Items.Remove(item);
      MarkModified(set.Owner);
      var pairSet = set.PairSet;
      if (mirror && pairSet != null && pairSet.GetRaw(item) is EntitySetBase other)
        RemoveFromSet(other, set.Owner, false);
    }

    private sealed class Clearing
    {
      public Entity Owner;
      public Model.FieldInfo Field;
      public Entity Target;
    }

    /// <summary>
    /// Removes the entities and whatever their association rules cascade to, after checking that no Deny rule
    /// forbids it; references the rules say to clear are cleared.
    /// </summary>
    public static void Remove(Session session, IEnumerable<Entity> entities)
    {
      var store = session.Domain.Store;
      store.FlushPairs();
      var closure = new List<Entity>();
      var inClosure = new HashSet<Entity>();
      var denials = new List<(Entity owner, Model.FieldInfo field, Entity target)>();
      var clearings = new List<Clearing>();
      var level = entities.Where(e => e != null && !e.IsRemoved).Distinct().ToList();
      while (level.Count > 0) {
        var next = new List<Entity>();
        foreach (var entity in level) {
          if (!inClosure.Add(entity))
            continue;
          closure.Add(entity);
          entity.CallOnRemoving();
          session.RaiseEntityRemoving(entity);
          // Rules of the entity's own references and sets.
          foreach (var field in entity.TypeInfo.Fields) {
            if (!field.IsEntity && !field.IsEntitySet)
              continue;
            var targets = field.IsEntity
              ? (GetReference(entity, field) is { IsRemoved: false } referenced ? new[] { referenced } : Array.Empty<Entity>())
              : ((EntitySetBase)field.GetRaw(entity))?.Snapshot().ToArray() ?? Array.Empty<Entity>();
            foreach (var target in targets) {
              switch (field.Association.OnOwnerRemove) {
                case OnRemoveAction.Cascade:
                  next.Add(target);
                  break;
                case OnRemoveAction.Deny:
                  denials.Add((entity, field, target));
                  break;
              }
            }
          }
        }
        // Rules of the references and listed sets that point at the entities of this level.
        var levelSet = new HashSet<Entity>(level);
        foreach (var (owner, field, target) in FindReferrers(store, levelSet)) {
          switch (field.Association.OnTargetRemove) {
            case OnRemoveAction.Cascade:
              next.Add(owner);
              break;
            case OnRemoveAction.Deny:
              denials.Add((owner, field, target));
              break;
            case OnRemoveAction.Clear:
              clearings.Add(new Clearing { Owner = owner, Field = field, Target = target });
              break;
          }
        }
        level = next.Where(e => !e.IsRemoved && !inClosure.Contains(e)).Distinct().ToList();
      }
      foreach (var (owner, field, target) in denials) {
        // A rule between two entities that both go is no obstacle.
        if (inClosure.Contains(owner) && inClosure.Contains(target))
          continue;
        throw new ReferentialIntegrityException(owner, field, target);
      }
      foreach (var clearing in clearings) {
        if (inClosure.Contains(clearing.Owner))
          continue;
        if (clearing.Field.IsEntity) {
          if (ReferenceEquals(GetReference(clearing.Owner, clearing.Field), clearing.Target))
            SetRawTracked(clearing.Owner, clearing.Field, null);
        }
        else if (clearing.Field.GetRaw(clearing.Owner) is EntitySetBase set)
          RemoveFromSet(set, clearing.Target, false);
      }
      foreach (var entity in closure) {
        Touch(entity);
        store.Unregister(entity);
        entity.IsRemoved = true;
        entity.PersistenceState = PersistenceState.Removed;
      }
      foreach (var entity in closure)
        entity.CallOnRemove();
    }

    /// <summary>Removes the entities alone, as a bulk delete does: no association rule runs.</summary>
    public static void RemoveRows(Session session, IEnumerable<Entity> entities)
    {
      var store = session.Domain.Store;
      store.FlushPairs();
      foreach (var entity in entities.Where(e => e != null && !e.IsRemoved).Distinct().ToList()) {
        Touch(entity);
        store.Unregister(entity);
        entity.IsRemoved = true;
        entity.PersistenceState = PersistenceState.Removed;
      }
    }

    /// <summary>References (and listed entity sets) of live entities that point at any of the targets.</summary>
    private static IEnumerable<(Entity owner, Model.FieldInfo field, Entity target)> FindReferrers(Store store, HashSet<Entity> targets)
    {
      var targetTypes = targets.Select(t => t.GetType()).Distinct().ToArray();
      var result = new List<(Entity, Model.FieldInfo, Entity)>();
      foreach (var type in store.StoredTypes()) {
        var fields = TypeInfo.GetTypeInfo(type).Fields
          .Where(f => f.IsEntity && targetTypes.Any(t => f.ValueType.IsAssignableFrom(t))
            || f.IsEntitySet && f.Association?.PairField is not { IsEntity: true } && targetTypes.Any(t => f.ItemType.IsAssignableFrom(t)))
          .ToArray();
        if (fields.Length == 0)
          continue;
        foreach (var owner in store.OfExactType(type)) {
          foreach (var field in fields) {
            if (field.IsEntity) {
              if (GetReference(owner, field) is { } referenced && targets.Contains(referenced))
                result.Add((owner, field, referenced));
            }
            else if (field.GetRaw(owner) is EntitySetBase set) {
              Entity[] items;
              lock (set.Items)
                items = set.Items.ToArray();
              foreach (var item in items)
                if (targets.Contains(item))
                  result.Add((owner, field, item));
            }
          }
        }
      }
      return result;
    }
  }
}
