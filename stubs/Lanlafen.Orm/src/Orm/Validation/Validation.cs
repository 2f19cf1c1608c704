// Stands in for Lanlafen.Orm.Validation: the field constraint attributes the entities carry, the error
// records, and the exception raised when a transaction commits (or Validate runs) with broken constraints.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Lanlafen.Orm.Validation
{
  /// <summary>Base of the field constraints; Check returns an error message, or null when the value passes.</summary>
  [AttributeUsage(AttributeTargets.Property, AllowMultiple = true, Inherited = true)]
  public abstract class PropertyValidator : Attribute
  {
    internal abstract string Check(object value);
  }

  /// <summary>The field must not be null.</summary>
  public sealed class NotNullConstraint : PropertyValidator
  {
    internal override string Check(object value) => value == null ? "Value can not be null." : null;
  }

  /// <summary>The field must be neither null nor an empty string.</summary>
  public sealed class NotNullOrEmptyConstraint : PropertyValidator
  {
    internal override string Check(object value) => value == null || value is string { Length: 0 } ? "Value can not be null or empty." : null;
  }

  /// <summary>The field must not be an empty string or an empty collection (null is allowed).</summary>
  public sealed class NotEmptyConstraint : PropertyValidator
  {
    internal override string Check(object value) => value is string { Length: 0 } || value is ICollection { Count: 0 } ? "Value can not be empty." : null;
  }

  /// <summary>The field's value must lie within Min and Max (either may be left unset).</summary>
  public sealed class RangeConstraint : PropertyValidator
  {
    public object Min { get; set; }

    public object Max { get; set; }

    internal override string Check(object value)
    {
      if (value == null)
        return null;
      if (Min != null && Comparer.Default.Compare(value, Convert.ChangeType(Min, value.GetType())) < 0)
        return $"Value can not be less than {Min}.";
      if (Max != null && Comparer.Default.Compare(value, Convert.ChangeType(Max, value.GetType())) > 0)
        return $"Value can not be greater than {Max}.";
      return null;
    }
  }

  /// <summary>One broken rule of one field (Field is null for an entity-level rule).</summary>
  public sealed class ValidationResult
  {
    public Model.FieldInfo Field { get; }

    public object Value { get; }

    public string ErrorMessage { get; }

    public bool IsValid => ErrorMessage == null;

    internal ValidationResult(Model.FieldInfo field, object value, string errorMessage)
    {
      Field = field;
      Value = value;
      ErrorMessage = errorMessage;
    }

    public override string ToString() => Field == null ? ErrorMessage : $"{Field.Name}: {ErrorMessage}";
  }

  /// <summary>The broken rules of one object.</summary>
  public sealed class EntityErrorInfo
  {
    public Persistent Target { get; }

    public IList<ValidationResult> Errors { get; }

    internal EntityErrorInfo(Persistent target, IList<ValidationResult> errors)
    {
      Target = target;
      Errors = errors;
    }
  }

  public class ValidationFailedException : Exception
  {
    public IList<EntityErrorInfo> ValidationErrors { get; } = new List<EntityErrorInfo>();

    public ValidationFailedException(string message)
      : base(message)
    {
    }

    public ValidationFailedException(string message, Exception innerException)
      : base(message, innerException)
    {
    }

    internal ValidationFailedException(IList<EntityErrorInfo> errors)
      : base(BuildMessage(errors))
    {
      ValidationErrors = errors;
    }

    private static string BuildMessage(IList<EntityErrorInfo> errors)
    {
      var sb = new StringBuilder("Validation failed.");
      foreach (var error in errors)
        foreach (var result in error.Errors)
          sb.Append(' ').Append(error.Target.GetType().Name).Append('.').Append(result);
      return sb.ToString();
    }
  }
}
