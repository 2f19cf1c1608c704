/*
 * Keeps a set of formulas, each writing one output variable, and evaluates them in dependency
 * order over shared variable objects. AppendFormula gets the formula's input names from the
 * evaluator pool and links every name to one VariableContext in variablesHeap, so one formula's
 * output is the same object as another formula's input. It then recomputes which inputs no formula
 * produces and clears all values. The caller assigns those independent variables and calls
 * Evaluate, which makes repeated passes, running each formula whose inputs are all evaluated,
 * until nothing is left waiting or a pass makes no progress. Reset clears every value so the
 * context can be reused.
 */
using System;
using System.Collections.Generic;
using System.Linq;
namespace Lanlafen.DORSANEX.FormulaEvaluations;

public class EvaluationContext : IEvaluationContext
{
  private readonly EvalOption options;
  private readonly IEvaluatorPool evaluatorPool;
  private FormulaContext[] formulaContexts = Array.Empty<FormulaContext>();
  /// <summary>
  /// Every variable created so far, keyed by name with ordinal comparison; the Input and Output
  /// dictionaries hold these same objects, so a name that is both an input and an output is one
  /// shared variable.
  /// </summary>
  private readonly Dictionary<string, VariableContext> variablesHeap = new (StringComparer.Ordinal);

  /// <summary>
  /// Inputs that no formula outputs. Evaluate needs all of them assigned first, or it fails every
  /// unevaluated output.
  /// </summary>
  public Dictionary<string, VariableContext> IndependentVariables { get; } = new(StringComparer.Ordinal);
  public Dictionary<string, VariableContext> InputVariables { get; } = new(StringComparer.Ordinal);
  public Dictionary<string, VariableContext> OutputVariables { get; } = new(StringComparer.Ordinal);

  public EvaluationContext(Evaluator evaluator, EvalOption options)
  {
    this.options = options;
    if (evaluator == Evaluator.PowerFx)
      this.evaluatorPool = PowerFx.PfxEvaluatorPool.Instance;
    else
      throw new Exception($"Unknown evaluator implementation: [{evaluator}]");
  }

  /// <summary>
  /// The factory runs only for a name not yet in the heap. TryAdd keeps a name once per kind, so
  /// sharing an input between formulas adds nothing new. Any kind other than Input or Output throws
  /// after the heap entry was already added.
  /// </summary>
  private VariableContext GetOrAddVariable(string variableName, VariableKind kind, Func<string, VariableContext> variableFactory)
  {
    VariableContext? variable;
    if (!variablesHeap.TryGetValue(variableName, out variable))
    {
      variable = variableFactory(variableName);
      variablesHeap.Add(variable.Name, variable);
    }
    if (kind == VariableKind.Input)
      this.InputVariables.TryAdd(variable.Name, variable);
    else if (kind == VariableKind.Output)
      this.OutputVariables.TryAdd(variable.Name, variable);
    else
      throw new Exception($"Unexpected {nameof(VariableKind)} value: {kind}");
    return variable;
  }

  /// <summary>
  /// For each position whose output is not evaluated, swaps in the first later formula whose output
  /// is, and stops at the first position with no such formula, leaving evaluated formulas as a
  /// prefix. Example flags [F,T,F,T]: i=0 swaps with 1 giving [T,F,F,T]; i=1 swaps with 3 giving
  /// [T,T,F,F]; i=2 finds none and stops.
  /// </summary>
  private void MoveOutputReadyContextsToLeft()
  {
    for (var i = 0; i < formulaContexts.Length - 1; i++)
    {
      if (formulaContexts[i].OutputVariable.IsEvaluated)
        continue;

      for (var j = i + 1; j < formulaContexts.Length; j++)
        if (formulaContexts[j].OutputVariable.IsEvaluated)
        {
          (formulaContexts[i], formulaContexts[j]) = (formulaContexts[j], formulaContexts[i]);
          break;
        }

      if (!formulaContexts[i].OutputVariable.IsEvaluated)
        break;
    }
  }

  /// <summary>
  /// Same swap scheme from the end of the evaluated prefix, moving formulas whose inputs are all
  /// evaluated directly after the finished ones.
  /// </summary>
  private void MoveInputReadyContextsToLeft(int firstDeferredIndex)
  {
    for (var i = firstDeferredIndex; i < formulaContexts.Length - 1; i++)
    {
      if (formulaContexts[i].InputVariablesEvaluated)
        continue;

      for (var j = i + 1; j < formulaContexts.Length; j++)
        if (formulaContexts[j].InputVariablesEvaluated)
        {
          (formulaContexts[i], formulaContexts[j]) = (formulaContexts[j], formulaContexts[i]);
          break;
        }

      if (!formulaContexts[i].InputVariablesEvaluated)
        break;
    }
  }

  /// <summary>
  /// firstDeferredIndex is the count of finished formulas, which equals the prefix length after the
  /// first move. Returns early when every output is evaluated.
  /// </summary>
  private void ReorderDeferredContexts()
  {
    var firstDeferredIndex = formulaContexts.Count(ctx => ctx.OutputVariable.IsEvaluated);
    if (firstDeferredIndex == formulaContexts.Length)
      return;

    MoveOutputReadyContextsToLeft();
    MoveInputReadyContextsToLeft(firstDeferredIndex);
  }

  /// <summary>
  /// True when there are no independent variables.
  /// </summary>
  public bool IndependentVariablesEvaluated => IndependentVariables.Values.All(variable => variable.IsEvaluated);

  /// <summary>
  /// Checks only outputs, so a name already used as an input elsewhere is allowed and becomes the
  /// link between the two formulas.
  /// </summary>
  private void EnsureOutputVariableIsUnique(string formula, string outputVariableName)
  {
    if (OutputVariables.ContainsKey(outputVariableName))
      throw new Exception($"Duplicate output variable name [{outputVariableName}] in formula [{formula}]");
  }

  private FormulaContext CreateFormulaContext(string formula, string outputVariableName, Func<string, VariableContext> variableFactory)
  {
    var inputVariableNames = evaluatorPool.PrepareVariableNames(formula);
    return new FormulaContext(formula,
      inputVariableNames.Select(variableName => GetOrAddVariable(variableName, VariableKind.Input, variableFactory)),
      GetOrAddVariable(outputVariableName, VariableKind.Output, variableFactory), options);
  }

  private void RebuildIndependentVariables()
  {
    this.IndependentVariables.Clear();
    foreach (var inputVariable in InputVariables.Values)
      if (!OutputVariables.ContainsKey(inputVariable.Name))
        IndependentVariables.Add(inputVariable.Name, inputVariable);
  }

  /// <summary>
  /// The trimmed text is what the pool caches under and what the single-variable check compares.
  /// Appending recomputes the independent set, because the new output may turn a former independent
  /// input into a computed one, and clears all values, so independent values must be assigned again
  /// afterwards.
  /// </summary>
  public void AppendFormula(string formula, string outputVariableName, Func<string, VariableContext> variableFactory)
  {
    var trimmedFormula = formula.Trim();
    EnsureOutputVariableIsUnique(trimmedFormula, outputVariableName);
    var formulaContext = CreateFormulaContext(trimmedFormula, outputVariableName, variableFactory);

    formulaContexts = formulaContexts.Append(formulaContext).ToArray();

    RebuildIndependentVariables();
    Reset();
  }

  public void Reset()
  {
    foreach (var variable in variablesHeap.Values)
      variable.Clear();
  }

  /// <summary>
  /// Failed outputs hold an Exception and count as evaluated, so a failure flows on as an errored
  /// input instead of blocking the loop. The loop returns once no formula is waiting on inputs. If
  /// a pass leaves formulas waiting and evaluates nothing, every unevaluated input is reported as
  /// cyclic and all unevaluated outputs fail with that one error.
  /// </summary>
  public void Evaluate(Guid driverStateIdentifier)
  {
    if (!OutputsCanBeEvaluated())
      return;

    while (true)
    {
      var hasEvaluationPossibility = false;
      var hasProgress              = false;
      foreach (var formulaContext in this.formulaContexts)
      {
        if (formulaContext.OutputVariable.IsEvaluated)
          continue;
        if (!formulaContext.InputVariablesEvaluated)
        {
          hasEvaluationPossibility = true;
          continue;
        }
        // A failed validation sets the output to an Exception, which also counts as progress
        // below.
        if (formulaContext.ValidateErroredVariables() && formulaContext.ValidateAmbiguousVariables())
          formulaContext.Evaluate(evaluatorPool, driverStateIdentifier);
        hasProgress = hasProgress || formulaContext.OutputVariable.IsEvaluated;
      }

      if (!hasEvaluationPossibility)
        return;

      // Example: A = B + 1 and B = A + 1. Neither formula has evaluated inputs, so the first pass
      // has waiting formulas but no progress, and A and B both fail with the cyclic message.
      if (!hasProgress)
      {
        var unassignedVariables = this.InputVariables.Values.Where(variable => !variable.IsEvaluated).Select(variable => variable.Name);
        this.SetUnassignedOutputsToError(
          new Exception($"Following variables have cyclic dependency: [{string.Join("], [", unassignedVariables)}]"));
        return;
      }

      // The reordering is kept in the field, so later passes and later Evaluate calls start from
      // an order that reflects the dependencies found so far.
      this.ReorderDeferredContexts();
    }
  }

  /// <summary>
  /// If any independent variable is unassigned, all outputs fail and nothing runs. An output that
  /// already holds a value before any formula runs is replaced with an error. Returns true only
  /// when some output is still unevaluated.
  /// </summary>
  private bool OutputsCanBeEvaluated()
  {
    if (!this.IndependentVariablesEvaluated)
    {
      var unassignedVariables = this.IndependentVariables.Values.Where(variable => !variable.IsEvaluated).Select(variable => variable.Name);
      this.SetUnassignedOutputsToError(
        new Exception($"Following independent variables have no assigned values for evaluation: [{string.Join("], [", unassignedVariables)}]"));
      return false;
    }

    foreach (var formulaContext in this.formulaContexts)
      if (formulaContext.OutputVariable.IsEvaluated)
        formulaContext.OutputVariable.SetFailed(new Exception(
          $"The Output variable [{formulaContext.OutputVariable.Name}] got its value [{formulaContext.OutputVariable.Value}] before formula evaluation, possibly due to name duplication"));

    return this.formulaContexts.Any(formulaContext => !formulaContext.OutputVariable.IsEvaluated);
  }

  /// <summary>
  /// The same Exception instance is stored in every unevaluated output.
  /// </summary>
  private void SetUnassignedOutputsToError(Exception error)
  {
    foreach (var variable in OutputVariables.Values)
      if (!variable.IsEvaluated)
        variable.SetFailed(error);
  }
}
