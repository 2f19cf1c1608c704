/*
 * Lists the formula evaluators; default zero matches no member.
 */
namespace Lanlafen.DORSANEX.FormulaEvaluations;

public enum Evaluator
{
  PowerFx = 1
}
