// Part of the in-memory stand-in for Lanlafen.Orm: enforces [Index(..., Unique = true)] when changes are saved.
// A key holding a NULL conflicts with none, as in SQL (PostgreSQL): several cleared references may coexist.
using System;
using System.Collections.Generic;
using System.Linq;
using Lanlafen.Orm.Model;

namespace Lanlafen.Orm.Internals
{
  internal static class UniqueIndexChecker
  {
    public static void Check(Store store, IEnumerable<Entity> changed)
    {
      foreach (var group in changed.GroupBy(e => e.GetType())) {
        var typeInfo = TypeInfo.GetTypeInfo(group.Key);
        foreach (var (index, declaring) in typeInfo.Indexes.Where(i => i.Attribute.Unique)) {
          var fields = index.KeyFields.Select(name => typeInfo.Fields[name]).ToArray();
          var others = store.All(declaring);
          foreach (var entity in group) {
            var key = fields.Select(f => f.GetRaw(entity)).ToArray();
            if (key.Contains(null))
              continue;
            foreach (var other in others) {
              if (ReferenceEquals(other, entity))
                continue;
              var otherInfo = other.TypeInfo;
              if (fields.Select(f => otherInfo.Fields[f.Name].GetRaw(other)).SequenceEqual(key)) {
                var name = index.Name ?? $"{declaring.Name}.IX_{string.Join("_", index.KeyFields)}";
                throw new UniqueConstraintViolationException(TypeInfo.GetTypeInfo(declaring), name,
                  "(" + string.Join(", ", key.Select(k => k is Entity e ? e.Key.Id.ToString() : k?.ToString() ?? "NULL")) + ")");
              }
            }
          }
        }
      }
    }
  }
}
