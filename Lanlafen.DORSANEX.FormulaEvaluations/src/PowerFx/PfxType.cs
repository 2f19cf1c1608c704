/*
 * Value kinds a variable slot can hold; Untyped is the default.
 */
namespace Lanlafen.DORSANEX.FormulaEvaluations.PowerFx;

public enum PfxType
{
  Untyped,
  Boolean,
  DateTime,
  Decimal,
  Number,
  String
}
