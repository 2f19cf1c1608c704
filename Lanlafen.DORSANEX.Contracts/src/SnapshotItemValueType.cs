/*
 * Value types for snapshot items; NotDefined is last, at 9, so the zero default is Bool.
 */
namespace Lanlafen.DORSANEX.Contracts;

public enum SnapshotItemValueType
{
  Bool,

  Char,

  Byte,

  Ushort,

  Short,

  Int,

  Float,

  Double,

  String,

  NotDefined
}
