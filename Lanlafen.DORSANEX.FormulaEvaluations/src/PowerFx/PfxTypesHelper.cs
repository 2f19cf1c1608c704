/*
 * Maps .NET values to Power Fx types, for declaring variables and for building evaluator cache
 * keys. float and double map to Number. decimal and the integer types map to Decimal. char and
 * string map to String. Enums are replaced by their underlying integer type and so bind as
 * Decimal. null and any unmapped type map to Untyped.
 */
using Microsoft.PowerFx;
using Microsoft.PowerFx.Types;
using System;

namespace Lanlafen.DORSANEX.FormulaEvaluations.PowerFx;

public static class PfxTypesHelper
{
  private static readonly Dictionary<Type, PfxType> TypesMap = new()
  {
    [typeof(float)]    = PfxType.Number,
    [typeof(double)]   = PfxType.Number,
    [typeof(decimal)]  = PfxType.Decimal,
    [typeof(int)]      = PfxType.Decimal,
    [typeof(long)]     = PfxType.Decimal,
    [typeof(short)]    = PfxType.Decimal,
    [typeof(byte)]     = PfxType.Decimal,
    [typeof(ushort)]   = PfxType.Decimal,
    [typeof(uint)]     = PfxType.Decimal,
    [typeof(ulong)]    = PfxType.Decimal,
    [typeof(bool)]     = PfxType.Boolean,
    [typeof(char)]     = PfxType.String,
    [typeof(string)]   = PfxType.String,
    [typeof(DateTime)] = PfxType.DateTime
  };
  private static readonly Dictionary<PfxType, FormulaType> FormulaTypesMap = new() {
    [PfxType.Boolean]   = FormulaType.Boolean,
    [PfxType.DateTime]  = FormulaType.DateTime,
    [PfxType.Decimal]   = FormulaType.Decimal,
    [PfxType.Number]    = FormulaType.Number,
    [PfxType.String]    = FormulaType.String,
    [PfxType.Untyped]   = FormulaType.UntypedObject
  };

  /// <summary>
  /// Example: a DayOfWeek value resolves to int and so to Decimal.
  /// </summary>
  private static PfxType GetValuePfxType(object? value)
  {
    if (value == null)
      return PfxType.Untyped;

    var returnType = value.GetType();
    while (returnType.IsEnum)
      returnType = returnType.GetEnumUnderlyingType();
    return TypesMap.GetValueOrDefault(returnType, PfxType.Untyped);
  }

  /// <summary>
  /// One entry per value in order, so the key follows the sorted input order.
  /// </summary>
  public static PfxTypesKey GetKey(IEnumerable<object?> values) => new (values.Select(GetValuePfxType).ToArray());
  public static FormulaType GetFormulaType(object? value) => FormulaTypesMap[GetValuePfxType(value)];
  /// <summary>
  /// Picks the slot class matching the type GetFormulaType chose for the same value, so the
  /// declared variable and its slot agree.
  /// </summary>
  internal static VariableSlot CreateVariableSlot(object? value, ISymbolSlot variableSlot) => GetValuePfxType(value) switch
  {
    PfxType.Boolean  => new BooleanSlot(variableSlot),
    PfxType.DateTime => new DateTimeSlot(variableSlot),
    PfxType.Decimal  => new DecimalSlot(variableSlot),
    PfxType.Number   => new NumberSlot(variableSlot),
    PfxType.String   => new StringSlot(variableSlot),
    PfxType.Untyped  => new UntypedSlot(variableSlot),
    _                => throw new Exception($"Failed to bind value mapped to [{GetValuePfxType(value)}] {nameof(PfxType)}: [{value}]")
  };
}
