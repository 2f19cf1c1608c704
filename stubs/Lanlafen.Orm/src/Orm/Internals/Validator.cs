// Part of the in-memory stand-in for Lanlafen.Orm: checks the field constraints of an object.
using System;
using System.Collections.Generic;
using Lanlafen.Orm.Validation;

namespace Lanlafen.Orm.Internals
{
  internal static class Validator
  {
    public static IList<EntityErrorInfo> Validate(Persistent target)
    {
      var results = new List<ValidationResult>();
      foreach (var field in target.TypeInfo.Fields) {
        if (field.Constraints.Count == 0)
          continue;
        var value = field.GetRaw(target);
        foreach (var constraint in field.Constraints) {
          var message = constraint.Check(value);
          if (message != null)
            results.Add(new ValidationResult(field, value, message));
        }
      }
      return results.Count == 0
        ? Array.Empty<EntityErrorInfo>()
        : new List<EntityErrorInfo> { new EntityErrorInfo(target, results) };
    }
  }
}
