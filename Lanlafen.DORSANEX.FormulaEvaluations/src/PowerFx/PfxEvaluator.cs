/*
 * Compiles one formula for one set of input types and runs it with values. The constructor
 * declares the registered enums and one typed variable per input, with the type taken from the
 * input's current value, checks the formula and keeps its evaluator. Any failure is stored and
 * rethrown by every Evaluate call, so a bad formula is compiled once and fails the same way each
 * time.
 */
using Microsoft.PowerFx;
using Microsoft.PowerFx.Types;

namespace Lanlafen.DORSANEX.FormulaEvaluations.PowerFx;

public sealed class PfxEvaluator
{
  private readonly string formula;
  private readonly VariableSlot[]? sortedVariableSlots;
  private readonly ReadOnlySymbolValues? variablesManager;
  private readonly IExpressionEvaluator? formulaEvaluator;
  private readonly Exception? initializationException;

  public object Evaluate(VariableContext[] sortedInputVariables)
  {
    if (initializationException != null)
      throw initializationException;

    // Values are paired with slots by position, relying on the caller's sorted order; only the
    // count is checked.
    if (sortedInputVariables.Length != this.sortedVariableSlots!.Length)
      throw new Exception($"Mismatch between length of [{nameof(this.sortedVariableSlots)}] " +
                          $"and [{nameof(sortedInputVariables)}] collections for formula [{formula}]");

    FormulaValue outcome;
    // The lock spans both setting the slots and Eval, so concurrent callers sharing this cached
    // instance cannot mix up each other's inputs.
    lock (variablesManager!)
    {
      for (var i = 0; i < this.sortedVariableSlots!.Length; i++)
        this.sortedVariableSlots[i].SetValue(sortedInputVariables[i].Value, variablesManager);
      outcome = formulaEvaluator!.Eval(new RuntimeConfig(variablesManager, PowerFxSettings.Culture));
    }

    return PfxEnumsHelper.ProcessPfxOutcome(outcome);
  }

  public PfxEvaluator(string formula, VariableContext[] sortedInputVariables)
  {
    this.formula = formula;
    try
    {
      var symbolTable = new SymbolTable();
      PfxEnumsHelper.InjectEnumsToSymbols(symbolTable);

      this.sortedVariableSlots = new VariableSlot[sortedInputVariables.Length];
      for (var i = 0; i < sortedInputVariables.Length; i++)
      {
        var variable        = sortedInputVariables[i];
        // Example: a double gives Number, an int gives Decimal, and null gives UntypedObject.
        var formulaType     = PfxTypesHelper.GetFormulaType(variable.Value);
        var powerFxSlot     = symbolTable.AddVariable(variable.Name, formulaType);
        this.sortedVariableSlots[i] = PfxTypesHelper.CreateVariableSlot(variable.Value, powerFxSlot);
      }

      var parserOptions  = PowerFxSettings.CreateParserOptions();
      var recalcEngine   = new RecalcEngine();
      var formulaCheck   = recalcEngine.Check(formula, parserOptions, symbolTable);
      // Every input is declared here, so any check error, including a type error, is fatal.
      formulaCheck.ThrowOnErrors();
      this.variablesManager = symbolTable.CreateValues();
      this.formulaEvaluator = formulaCheck.GetEvaluator();
    }
    catch (Exception e)
    {
      initializationException  = e;
      this.sortedVariableSlots = null;
      this.variablesManager    = null;
      this.formulaEvaluator    = null;
    }
  }
}
