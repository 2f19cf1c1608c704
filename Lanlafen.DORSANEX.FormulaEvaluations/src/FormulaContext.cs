/*
 * Binds one formula to its input variables and its output variable, and runs it once the inputs
 * are ready. Inputs are sorted by name at construction, and the evaluator pool binds values to
 * typed slots by that position. EvaluationContext calls ValidateErroredVariables and then
 * ValidateAmbiguousVariables before Evaluate; either one can fail the output instead of running
 * the formula.
 */
namespace Lanlafen.DORSANEX.FormulaEvaluations;

internal class FormulaContext
{
  private readonly EvalOption options;
  private readonly VariableContext[] sortedInputVariables;
  private readonly string formula;
  internal VariableContext OutputVariable { get; }
  /// <summary>
  /// True when there are no inputs, so a constant formula runs on the first pass.
  /// </summary>
  internal bool InputVariablesEvaluated => sortedInputVariables.All(variable => variable.IsEvaluated);

  /// <summary>
  /// Reading Value throws on an unevaluated variable, so this relies on InputVariablesEvaluated
  /// having been checked first. With one errored input, its own exception is passed on unchanged,
  /// so the original cause reaches the end of a chain. With several, a new exception names them
  /// all.
  /// </summary>
  internal bool ValidateErroredVariables()
  {
    var erroredVariables = sortedInputVariables
      .Where(inputVariable => inputVariable is { Value: Exception })
      .Select(erroredVariable => new {Name = erroredVariable.Name, Error = (Exception)erroredVariable.Value})
      .ToArray();

    if (erroredVariables.Length == 0)
      return true;

    var error = erroredVariables.Length == 1
      ? erroredVariables[0].Error
      : new Exception(
          $"Formula [{formula}] failed to evaluate because of errored input variables [{string.Join(", ", erroredVariables.Select(ev => ev.Name))}]");

    OutputVariable.SetFailed(error);

    return false;
  }

  /// <summary>
  /// An input set by two different sources fails the output instead of using either value.
  /// </summary>
  internal bool ValidateAmbiguousVariables()
  {
    var ambiguousVariableNames = sortedInputVariables
      .Where(inputVariable => inputVariable.HasAmbiguousSource).Select(ambiguousVariable => ambiguousVariable.Name).ToArray();
    if (ambiguousVariableNames.Length == 0)
      return true;

    var errorMessage = $"Input variables [{string.Join(", ", ambiguousVariableNames)}] have ambiguous value sources in formula [{formula}]";
    OutputVariable.SetFailed(new Exception(errorMessage));

    return false;
  }

  /// <summary>
  /// Matches a formula that is exactly the single input name in single quotes. Example: input Speed
  /// and formula 'Speed' give length 5 + 2 = 7, quotes at both ends, and the name at index 1.
  /// Unquoted Speed does not match.
  /// </summary>
  private bool IsSingleVariableFormula
  {
    get
    {
      if (sortedInputVariables.Length == 1
          && formula.Length == sortedInputVariables[0].Name.Length + 2
          && formula[0] == '\''
          && formula[^1] == '\'')
        return formula.IndexOf(sortedInputVariables[0].Name, StringComparison.Ordinal) == 1;

      return false;
    }
  }

  /// <summary>
  /// With ShortcutSingleVariableFormula, a match copies the input value as-is, keeping its .NET
  /// type and skipping the engine. Any exception from the pool, or from SetEvaluated (such as an
  /// empty source id), is stored as the failed output instead of being thrown.
  /// </summary>
  internal void Evaluate(IEvaluatorPool evaluatorPool, Guid driverStateIdentifier)
  {
    try
    {
      var evalResult = options.HasFlag(EvalOption.ShortcutSingleVariableFormula) && IsSingleVariableFormula
        ? sortedInputVariables[0].Value
        : evaluatorPool.Evaluate(formula, sortedInputVariables);
      OutputVariable.SetEvaluated(evalResult, driverStateIdentifier);
    }
    catch (Exception e)
    {
      OutputVariable.SetFailed(e);
    }
  }

  internal FormulaContext(string formula, IEnumerable<VariableContext> inputVariables, VariableContext outputVariable, EvalOption options)
  {
    this.options = options;
    this.formula = formula;
    // Default string ordering of names. PfxEvaluator builds its slots from this same array, so
    // positions stay aligned.
    this.sortedInputVariables = inputVariables.OrderBy(variable => variable.Name).ToArray();
    this.OutputVariable = outputVariable;
  }
}
