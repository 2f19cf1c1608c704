using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.FormulaEvaluations;
using Lanlafen.DORSANEX.FormulaEvaluations.PowerFx;
using Xunit;

namespace FormulaEvaluation.Tests;

public class RegisterEnumTests
{
  private static class Other
  {
    public enum MachineMode { Off }
  }

  [Fact]
  public void Host_enums_become_option_sets_that_formulas_name()
  {
    // As the web host's SetupBuilder does.
    FormulaEvaluationUtility.RegisterEnum<MachineStateType>();
    FormulaEvaluationUtility.RegisterEnum<MachineMode>();

    // The enums are symbols, not inputs; their choices are the enum members.
    Assert.Equal(["State"], PfxEvaluatorPool.Instance.PrepareVariableNames(
      "If('State' = MachineStateType.Production, MachineMode.Automatic, MachineMode.Idle)"));
    Assert.Throws<Exception>(() => PfxEvaluatorPool.Instance.PrepareVariableNames("'State' = MachineStateType.Running"));

    // Enums are keyed by their short name.
    var conflict = Assert.Throws<Exception>(() => FormulaEvaluationUtility.RegisterEnum<Other.MachineMode>());
    Assert.Contains("conflicting type name", conflict.Message);
  }
}
