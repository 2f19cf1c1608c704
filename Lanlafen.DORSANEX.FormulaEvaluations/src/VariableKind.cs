namespace Lanlafen.DORSANEX.FormulaEvaluations;

/// <summary>
/// Identifies whether the variable is an input parameter or an output value in the evaluation.
/// </summary>
public enum VariableKind
{
  /// <summary>
  /// Unknown kind.
  /// </summary>
  Unknown,

  /// <summary>
  /// Input kind.
  /// </summary>
  Input,

  /// <summary>
  /// Output kind.
  /// </summary>
  Output
}
