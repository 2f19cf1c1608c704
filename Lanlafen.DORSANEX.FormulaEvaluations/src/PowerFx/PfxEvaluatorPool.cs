/*
 * Shared front end to Power Fx: it finds a formula's variable names and evaluates formulas through
 * PfxEvaluator instances cached by formula text and input type signature. Instance is the pool
 * EvaluationContext uses, so the cache is shared by all contexts in the process.
 */
using System.Collections.Concurrent;
using Microsoft.PowerFx;
using System;

namespace Lanlafen.DORSANEX.FormulaEvaluations.PowerFx;

public class PfxEvaluatorPool : IEvaluatorPool
{
  public static readonly PfxEvaluatorPool Instance = new ();
  private readonly ConcurrentDictionary<string, ConcurrentDictionary<PfxTypesKey, Lazy<PfxEvaluator>>> evaluators = new();

  /// <summary>
  /// A non-warning parse error throws, reporting the first error. The check then runs with only
  /// enums declared, so each unknown identifier is reported as ErrInvalidName with its name as the
  /// argument, and those names are collected. Type and argument errors are tolerated because input
  /// types are unknown here; any other error throws. Example: A + B * A yields A and B, with
  /// repeats removed.
  /// </summary>
  public string[] PrepareVariableNames(string formula)
  {
    ArgumentException.ThrowIfNullOrWhiteSpace(formula);

    var recalcEngine   = new RecalcEngine();
    var parserOptions  = PowerFxSettings.CreateParserOptions();

    var initializationParsingErrors = recalcEngine.Parse(formula, parserOptions)
      .Errors.Where(error => !error.IsWarning).ToArray();
    if (initializationParsingErrors.Any())
      throw new Exception($"Parse error [{initializationParsingErrors[0].MessageKey}] - [{initializationParsingErrors[0].Message}] in formula [{formula}]");

    var pfxEnumSymbolTable = new SymbolTable();
    PfxEnumsHelper.InjectEnumsToSymbols(pfxEnumSymbolTable);

    var initializationCheckResult = recalcEngine.Check(formula, parserOptions, symbolTable: pfxEnumSymbolTable);
    var variableNames = new List<string>();
    foreach (var error in initializationCheckResult.GetErrorsInLocale(PowerFxSettings.Culture))
    {
      if (error is { MessageKey: "ErrInvalidName", MessageArgs: [string name] } && !string.IsNullOrWhiteSpace(name))
        variableNames.Add(name);
      else if (!error.IsWarning && !error.MessageKey.StartsWith("ErrIncompatibleTypes") && !error.MessageKey.StartsWith("ErrInvalidArgs"))
        throw new Exception($"Fatal error [{error.MessageKey}] - [{error.Message}] in formula [{formula}]");
    }
    return variableNames.Distinct().ToArray();
  }

  /// <summary>
  /// Cache lookup goes by formula text, then by the type key of the input values, so one formula
  /// seen with an int input and then a double input gets two evaluators. The Lazy wrapper means
  /// that when callers race, only the stored entry's evaluator is built, once. Compile failures
  /// stay cached inside that evaluator.
  /// </summary>
  public object Evaluate(string formula, VariableContext[] sortedInputVariables)
  {
    var inputVariableTypes = this.evaluators.GetOrAdd(formula, _ => new ());
    var typesKey = PfxTypesHelper.GetKey(sortedInputVariables.Select(inputVariable => inputVariable.Value));
    // ReSharper disable once InconsistentlySynchronizedField
    var evaluator = inputVariableTypes.GetOrAdd(typesKey, _ => new Lazy<PfxEvaluator>(() => new PfxEvaluator(formula, sortedInputVariables))).Value;
    return evaluator.Evaluate(sortedInputVariables);
  }
}
