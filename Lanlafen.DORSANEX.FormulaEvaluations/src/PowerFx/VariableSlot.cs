/*
 * Typed setters that convert a .NET value to a Power Fx FormulaValue and store it in a given
 * symbol value set. Each typed slot matches a PfxType: null becomes a blank of that type, and any
 * other value goes through Convert.ChangeType, which throws if the value cannot convert. The
 * untyped slot instead wraps the raw object in UntypedObject, which can only be read back as a
 * string.
 */
#nullable enable
using System;
using System.Collections.Generic;
using Microsoft.PowerFx;
using Microsoft.PowerFx.Types;

namespace Lanlafen.DORSANEX.FormulaEvaluations.PowerFx;

internal sealed class BooleanSlot(ISymbolSlot slot) : VariableSlot(slot)
{
  /// <summary>
  /// For example, the string "true" and the integer 1 both become true.
  /// </summary>
  internal override void SetValue(object? value, ReadOnlySymbolValues variablesManager)
    => variablesManager.Set(Slot,
      value is not null
        ? FormulaValue.New((bool) Convert.ChangeType(value, typeof(bool)))
        : FormulaValue.NewBlank(FormulaType.Boolean));
}

internal sealed class DateTimeSlot(ISymbolSlot slot) : VariableSlot(slot)
{
  /// <summary>
  /// No format provider is passed, so string input is parsed with the current thread culture.
  /// </summary>
  internal override void SetValue(object? value, ReadOnlySymbolValues variablesManager)
    => variablesManager.Set(Slot,
      value is not null
        ? FormulaValue.New((DateTime) Convert.ChangeType(value, typeof(DateTime)))
        : FormulaValue.NewBlank(FormulaType.DateTime));
}

internal sealed class DecimalSlot(ISymbolSlot slot) : VariableSlot(slot)
{
  /// <summary>
  /// A double 0.1 becomes decimal 0.1; values beyond decimal range throw OverflowException.
  /// </summary>
  internal override void SetValue(object? value, ReadOnlySymbolValues variablesManager)
    => variablesManager.Set(Slot,
      value is not null
        ? FormulaValue.New((decimal) Convert.ChangeType(value, typeof(decimal)))
        : FormulaValue.NewBlank(FormulaType.Decimal));
}

internal sealed class NumberSlot(ISymbolSlot slot) : VariableSlot(slot)
{
  internal override void SetValue(object? value, ReadOnlySymbolValues variablesManager)
    => variablesManager.Set(Slot,
      value is not null
        ? FormulaValue.New((double) Convert.ChangeType(value, typeof(double)))
        : FormulaValue.NewBlank(FormulaType.Number));
}

internal sealed class StringSlot(ISymbolSlot slot) : VariableSlot(slot)
{
  /// <summary>
  /// A string passes through unchanged; other values must be IConvertible, so 42 gives "42".
  /// </summary>
  internal override void SetValue(object? value, ReadOnlySymbolValues variablesManager)
    => variablesManager.Set(Slot,
      value is not null
        ? FormulaValue.New((string) Convert.ChangeType(value, typeof(string)))
        : FormulaValue.NewBlank(FormulaType.String));
}

/// <summary>
/// Wraps a non-null value as an untyped object that is neither array nor record; only GetString
/// succeeds.
/// </summary>
public sealed class UntypedObject : Microsoft.PowerFx.Types.UntypedObjectBase
{
  private readonly object value;

  public override FormulaType Type => FormulaType.UntypedObject;

  public override IUntypedObject this[int index]
    => throw new InvalidOperationException("This untyped object is not an array.");

  public override int GetArrayLength()
    => throw new InvalidOperationException("This untyped object is not an array.");

  public override bool GetBoolean()
    => throw new InvalidOperationException($"Cannot convert {value.GetType().Name} to Boolean.");

  public override decimal GetDecimal()
    => throw new InvalidOperationException($"Cannot convert {value.GetType().Name} to Decimal.");

  public override double GetDouble()
    => throw new InvalidOperationException($"Cannot convert {value.GetType().Name} to Double.");

  /// <summary>
  /// Formats with the invariant culture, so 1.5 yields "1.5" on any locale.
  /// </summary>
  public override string GetString()
    => Convert.ToString(value, PowerFxSettings.Culture)!;

  public override string GetUntypedNumber()
    => throw new InvalidOperationException($"Cannot convert {value.GetType().Name} to UntypedNumber.");

  /// <summary>
  /// Has no properties, so lookups return false with a null result.
  /// </summary>
  public override bool TryGetProperty(string str, out IUntypedObject result)
  {
    result = null!;
    return false;
  }

  public override bool TryGetPropertyNames(out IEnumerable<string> propertyNames)
  {
    propertyNames = [];
    return false;
  }

  public UntypedObject(object value)
  {
    // Null is rejected here because UntypedSlot turns null into a blank instead.
    ArgumentNullException.ThrowIfNull(value, nameof(value));
    this.value = value;
  }
}

internal sealed class UntypedSlot(ISymbolSlot slot) : VariableSlot(slot)
{
  /// <summary>
  /// The raw object is wrapped without any conversion.
  /// </summary>
  internal override void SetValue(object? value, ReadOnlySymbolValues variablesManager)
    => variablesManager.Set(Slot, value is not null
      ? FormulaValue.New(new UntypedObject(value))
      : FormulaValue.NewBlank(FormulaType.UntypedObject));
}

/// <summary>
/// Base for typed slots: holds the symbol slot, while the value set is passed on each SetValue call
/// rather than stored.
/// </summary>
internal abstract class VariableSlot(ISymbolSlot slot)
{
  protected readonly ISymbolSlot Slot = slot;

  internal abstract void SetValue(object? value, ReadOnlySymbolValues variablesManager);
}
