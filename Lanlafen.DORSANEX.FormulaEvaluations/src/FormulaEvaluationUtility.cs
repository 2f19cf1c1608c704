/*
 * Forwards enum registration to PfxEnumsHelper so formulas can use the enum.
 */
namespace Lanlafen.DORSANEX.FormulaEvaluations;

public static class FormulaEvaluationUtility
{
  public static void RegisterEnum<T>() where T : struct, Enum => PowerFx.PfxEnumsHelper.RegisterEnum<T>();
}
