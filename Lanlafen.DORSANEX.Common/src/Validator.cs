using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;

namespace Lanlafen.DORSANEX.Common
{
  /// <summary>
  /// Provides validation utility methods.
  /// </summary>
  public static class Validator
  {
    /// <summary>
    /// Attempts to validate an object using its data annotations.
    /// </summary>
    /// <param name="validatableObject">The object to validate.</param>
    /// <param name="exception">Aggregated exception, that will contain issues that were found.</param>
    /// <param name="maxDepth">If an object has inner members, that also have string validation annotation, it will recursively check them all. This property defines a deep of such checks, to avoid infinitive loops.</param>
    /// <returns><c>true</c> if the object validates; <c>false</c> otherwise.</returns>
    public static bool TryValidate(object validatableObject, out Exception? exception, int maxDepth = 100)
    {
      ArgumentNullException.ThrowIfNull(validatableObject);
      // Every result is wrapped with the root object as its value, even when the failure came from
      // a nested property.
      var exceptions = Validate(validatableObject, 0, maxDepth)
        .Select(x => new ValidationException(x, null, validatableObject))
        .ToArray();
      if(exceptions.Length == 0) {
        exception = null;
        return true;
      }

      exception = exceptions.Length == 1
        ? exceptions[0]
        : new AggregateException(exceptions);
      return false;
    }

    /// <summary>
    /// The results are produced lazily. Each property value is read and validated only as the
    /// sequence is enumerated.
    /// </summary>
    private static IEnumerable<ValidationResult> Validate(object validatableObject, byte currentDepth, int maxDepth, string? path = null)
    {
      ArgumentNullException.ThrowIfNull(validatableObject);

      var results = new List<ValidationResult>();

      // Validate the object itself.
      if(!System.ComponentModel.DataAnnotations.Validator.TryValidateObject(validatableObject, new ValidationContext(validatableObject), results, true)) {
        foreach(var result in results) {
          if(path != null) {
            // Nested failures are prefixed with their dotted property path, for example "Property
            // Inner.Child is invalid."
            result.ErrorMessage = $"Property {path} is invalid. {result.ErrorMessage}";
          }

          yield return result;
        }
      }

      if(currentDepth == maxDepth) {
        yield break;
      }

      // The depth is a byte, so with a maxDepth above 255 a deep enough graph throws
      // OverflowException here.
      var nextDepth = byte.CreateChecked(currentDepth + 1);

      // Validate all properties recursively.
      var objectTypeProperties = validatableObject.GetType()
        .GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.SetProperty)
        .Where(x => x.PropertyType.IsClass && x.GetIndexParameters().Length == 0)
        .Select(x => (info: x, value: x.GetValue(validatableObject)));
      string prefix = path == null ? string.Empty : path + ".";
      foreach(var (info, value) in objectTypeProperties) {
        if(value != null) {
          foreach(var result in Validate(value, nextDepth, maxDepth, prefix + info.Name)) {
            yield return result;
          }
        }
      }
    }
  }
}
