using Lanlafen.DORSANEX.FormulaEvaluations;
using Xunit;

namespace FormulaEvaluation.Tests;

/// <summary>
/// Formulas of one quoted input name are copied by Lanlafen.DORSANEX.FormulaEvaluations's own shortcut, so these run without Power Fx
/// evaluating anything.
/// </summary>
public class EvaluationContextTests
{
  private static readonly Guid Source = Guid.NewGuid();

  private static VariableContext Variable(string name) => new(name);

  private static EvaluationContext NewContext() => new(Evaluator.PowerFx, EvalOption.ShortcutSingleVariableFormula);

  [Fact]
  public void Formulas_run_in_dependency_order_whatever_order_they_were_added_in()
  {
    var context = NewContext();
    context.AppendFormula(" 'C' ", "D", Variable);
    context.AppendFormula("'B'", "C", Variable);
    context.AppendFormula("'A'", "B", Variable);
    Assert.Equal(["A"], context.IndependentVariables.Keys);

    context.IndependentVariables["A"].SetEvaluated(42, Source);
    context.Evaluate(Source);

    Assert.Equal(42, context.OutputVariables["D"].Value);
    Assert.Equal(42, context.OutputVariables["C"].Value);
  }

  [Fact]
  public void A_cycle_fails_only_the_outputs_caught_in_it()
  {
    var context = NewContext();
    context.AppendFormula("'X'", "Y", Variable);
    context.AppendFormula("'Y'", "X", Variable);
    context.AppendFormula("'A'", "B", Variable);
    context.IndependentVariables["A"].SetEvaluated(1, Source);

    context.Evaluate(Source);

    Assert.Equal(1, context.OutputVariables["B"].Value);
    var error = Assert.IsType<Exception>(context.OutputVariables["X"].Value);
    Assert.Equal("Following variables have cyclic dependency: [X], [Y]", error.Message);
    Assert.Same(error, context.OutputVariables["Y"].Value);
  }

  [Fact]
  public void Missing_failed_or_ambiguous_inputs_fail_the_outputs_before_any_evaluation()
  {
    var unassigned = NewContext();
    unassigned.AppendFormula("'A'", "B", Variable);
    unassigned.Evaluate(Source);
    Assert.Contains("no assigned values for evaluation: [A]", ((Exception)unassigned.OutputVariables["B"].Value!).Message);

    var context = NewContext();
    context.AppendFormula("'A' + 'C'", "B", Variable);
    context.AppendFormula("'A' + 'G'", "H", Variable);
    context.AppendFormula("'D'", "E", Variable);
    var failure = new Exception("sensor offline");
    context.IndependentVariables["A"].SetFailed(failure);
    context.IndependentVariables["C"].SetEvaluated(1, Source);
    context.IndependentVariables["G"].SetFailed(new Exception("no data"));
    context.IndependentVariables["D"].SetEvaluated(1, Source);
    context.IndependentVariables["D"].SetEvaluated(2, Guid.NewGuid());

    context.Evaluate(Source);

    Assert.Same(failure, context.OutputVariables["B"].Value);
    Assert.Contains("errored input variables [A, G]", ((Exception)context.OutputVariables["H"].Value!).Message);
    Assert.Contains("Input variables [D] have ambiguous value sources", ((Exception)context.OutputVariables["E"].Value!).Message);
  }

  [Fact]
  public void Appending_refuses_a_second_formula_for_an_output_and_a_formula_that_does_not_parse()
  {
    var context = NewContext();
    context.AppendFormula("'A'", "B", Variable);

    Assert.Contains("Duplicate output variable name [B]",
      Assert.Throws<Exception>(() => context.AppendFormula("'C'", "B", Variable)).Message);
    Assert.StartsWith("Parse error",
      Assert.Throws<Exception>(() => context.AppendFormula("('A' + 1", "E", Variable)).Message);
  }
}
