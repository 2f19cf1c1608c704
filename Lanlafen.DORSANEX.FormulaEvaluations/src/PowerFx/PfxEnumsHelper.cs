/*
 * Process-wide registry of enum handlers keyed by the enum's short type name. It adds their option
 * sets to each symbol table and turns Power Fx results back into .NET values. Symbol tables are
 * built when an evaluator or name check is created, so evaluators already cached keep the enums
 * registered at that time.
 */
using System.Collections.Concurrent;
using Microsoft.PowerFx;
using Microsoft.PowerFx.Types;
using System;

namespace Lanlafen.DORSANEX.FormulaEvaluations.PowerFx;

public static class PfxEnumsHelper
{
  private static readonly ConcurrentDictionary<string, PfxEnumHandler> EnumHandlers = new();

  /// <summary>
  /// The key is Name, not FullName, so same-named enums from different namespaces conflict, and
  /// registering the same enum twice also throws.
  /// </summary>
  public static void RegisterEnum<T>() where T : struct, Enum
  {
    var enumName = typeof(T).Name;
    if (!EnumHandlers.TryAdd(enumName, new PfxEnumHandler<T>()))
      throw new Exception($"[{typeof(T).FullName}] has conflicting type name with another already registered enum");
  }

  /// <summary>
  /// Results from an unregistered option set, or with an unknown option, fall back to ToObject.
  /// </summary>
  private static object ProcessOptionOutcome(OptionSetValue optionSetValue)
  {
    if (!EnumHandlers.TryGetValue(optionSetValue.Type.OptionSetName.Value, out var enumHandler))
      return optionSetValue.ToObject();
    if (!enumHandler.TryGetEnumValueByOptionValue(optionSetValue.Option, out var enumResult))
      return optionSetValue.ToObject();
    return enumResult;
  }
  /// <summary>
  /// Untyped object results are rejected, with the primitive value or its string text in the
  /// message. A decimal becomes a double, so a Decimal result such as 3 from x + 1 with an int x
  /// reaches callers as 3.0.
  /// </summary>
  private static object ProcessValueOutcome(FormulaValue outcome)
  {
    if (outcome is UntypedObjectValue uov)
      throw new Exception($"Formula returned untyped object : [{(uov.TryGetPrimitiveValue(out var primitive) ? primitive : uov.Impl.GetString())}]");

    var evaluationResult = outcome.ToObject();
    if (evaluationResult is decimal decimalValue)
      evaluationResult = Convert.ToDouble(decimalValue);

    return evaluationResult;
  }

  internal static object ProcessPfxOutcome(FormulaValue outcome) =>
    outcome is OptionSetValue optionSetValue
      ? ProcessOptionOutcome(optionSetValue)
      : ProcessValueOutcome(outcome);

  public static void InjectEnumsToSymbols(SymbolTable symbolTable)
  {
    foreach (var enumHandler in PfxEnumsHelper.EnumHandlers.Values)
      enumHandler.AddEnum(symbolTable);
  }
}
