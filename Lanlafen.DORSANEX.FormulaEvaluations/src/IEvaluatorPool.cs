/*
 * Internal contract: extract a formula's variable names, then evaluate it against input variable
 * contexts.
 */
#nullable enable
namespace Lanlafen.DORSANEX.FormulaEvaluations;

internal interface IEvaluatorPool
{
  internal string[] PrepareVariableNames(string formula);

  internal object Evaluate(string formula, VariableContext[] sortedInputVariables);
}
