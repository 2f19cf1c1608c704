/*
 * Validates an object and everything it reaches through public, non-indexed, class-typed
 * properties, using data-annotation attributes. TryValidate drains the recursive iterator and
 * turns each ValidationResult into a ValidationException. A reference-equality visited set is
 * shared across the walk so that cycles end. Errors from nested objects carry a dotted property
 * path.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;
using System.Diagnostics.CodeAnalysis;

namespace DORSANEX.Interface.Kafka.Core;

public static class Validator
{
    public static bool TryValidate(
        object validatableObject, [NotNullWhen(false)] out Exception? exception)
    {
        ArgumentNullException.ThrowIfNull(validatableObject);

        var validationResults = Validate(validatableObject)
            .Select(x => new ValidationException(x, null, validatableObject))
            .ToArray();

        if (validationResults.Length == 0)
        {
            exception = null;
            return true;
        }

        // One failure is returned as-is, while two or more are wrapped, so callers inspect
        // InnerExceptions.
        exception = validationResults.Length == 1
            ? validationResults[0]
            : new AggregateException(validationResults);
        return false;
    }

    private static IEnumerable<ValidationResult> Validate(
        object validatableObject, string? path = null)
    {
        return Validate(validatableObject, path, new HashSet<object>(ReferenceEqualityComparer.Instance));
    }

    private static IEnumerable<ValidationResult> Validate(
        object validatableObject, string? path, HashSet<object> visited)
    {
        ArgumentNullException.ThrowIfNull(validatableObject);
        // Reference equality keeps objects with overridden Equals distinct, so a repeat here means
        // a cycle back to an object still being walked.
        if (!visited.Add(validatableObject))
        {
            yield break;
        }

        var results = new List<ValidationResult>();
        if (!System.ComponentModel.DataAnnotations.Validator.TryValidateObject(
            validatableObject, new ValidationContext(validatableObject), results, true))
        {
            foreach (var validationResult in results)
            {
                if (path != null)
                {
                    // For a missing Street inside Address, this reads "Property Address is
                    // invalid. The Street field is required.", because path names the object whose
                    // attributes failed.
                    validationResult.ErrorMessage = $"Property {path} is invalid. {validationResult.ErrorMessage}";
                }

                yield return validationResult;
            }
        }

        var properties = validatableObject.GetType()
            .GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.SetProperty)
            .Where(x => x.PropertyType.IsClass && x.GetIndexParameters().Length == 0)
            .Select(x => (x, x.GetValue(validatableObject)));
        var prefix = path == null ? string.Empty : path + ".";
        foreach (var (propertyInfo, propertyValue) in properties)
        {
            if (propertyValue is not null)
            {
                foreach (var validationResult in Validate(propertyValue, prefix + propertyInfo.Name, visited))
                {
                    yield return validationResult;
                }
            }
        }

        // Removing the object once its walk ends lets a shared, non-cyclic object reached by two
        // properties be validated and reported once per path.
        visited.Remove(validatableObject);
    }
}
