/*
 * Exposes a .NET enum to Power Fx as an option set named after the enum type, and maps option
 * names back to enum values. The non-generic base lets PfxEnumsHelper keep handlers for different
 * enums in one dictionary.
 */
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Diagnostics.CodeAnalysis;
using Microsoft.PowerFx;
using Microsoft.PowerFx.Core.Utils;

namespace Lanlafen.DORSANEX.FormulaEvaluations.PowerFx;

internal abstract class PfxEnumHandler
{
  internal abstract void AddEnum(SymbolTable symbolTable);
  internal abstract bool TryGetEnumValueByOptionValue(string optionValue, [NotNullWhen(true)] out object? enumValue);
}

internal sealed class PfxEnumHandler<T> : PfxEnumHandler where T : struct, Enum
{
  private readonly OptionSet optionSet;
  private readonly Dictionary<string, T> nameToValue = new();
  internal override void AddEnum(SymbolTable symbolTable) => symbolTable.AddOptionSet(optionSet);
  /// <summary>
  /// Returns the boxed enum value. An unknown option name gives false and null.
  /// </summary>
  internal override bool TryGetEnumValueByOptionValue(string optionValue, [NotNullWhen(true)] out object? boxedEnumValue)
  {
    var parsedSuccessfully = this.nameToValue.TryGetValue(optionValue, out var enumValue);
    boxedEnumValue = parsedSuccessfully ? enumValue : null;
    return parsedSuccessfully;
  }

  /// <summary>
  /// Each member name becomes one option whose logical and display names are equal. Enum.Parse
  /// resolves the name to its value, so members that share a value map to the same result.
  /// </summary>
  internal PfxEnumHandler()
  {
    var optionSetChoices = new Dictionary<DName, DName>();
    foreach (var enumValueName in Enum.GetNames<T>())
    {
      optionSetChoices.Add(new DName(enumValueName), new DName(enumValueName));
      this.nameToValue.Add(enumValueName, Enum.Parse<T>(enumValueName));
    }

    this.optionSet = new OptionSet(typeof(T).Name, optionSetChoices.ToImmutableDictionary());
  }
}
