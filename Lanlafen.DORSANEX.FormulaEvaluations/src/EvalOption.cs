/*
 * Bit flags for evaluation options, combinable; None sets no flag.
 */
using System;

namespace Lanlafen.DORSANEX.FormulaEvaluations;

[Flags]
public enum EvalOption : long
{
  None  = default,
  ShortcutSingleVariableFormula = 1 << 0
}
