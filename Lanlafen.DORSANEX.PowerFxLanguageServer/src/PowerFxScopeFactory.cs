/*
 * Serves as the abstract scope factory for the Power Fx language server. Subclasses supply raw
 * variable names per document URI, and this class normalizes them. It then builds an editor scope
 * in which each name is a Decimal variable, alongside injected enums, and wraps that scope so
 * those names appear quoted in suggestions. A new engine, symbol table and scope are built on
 * every call.
 */
using Microsoft.Extensions.Logging;
using Microsoft.PowerFx;
using Microsoft.PowerFx.Core;
using Microsoft.PowerFx.Intellisense;
using Microsoft.PowerFx.Types;
using System;
using System.Linq;
using Lanlafen.DORSANEX.FormulaEvaluations.PowerFx;

namespace Lanlafen.DORSANEX.PowerFxLanguageServer;

public abstract class PowerFxScopeFactory : IPowerFxScopeFactory
{
  private readonly ILogger logger;

  protected PowerFxScopeFactory(ILogger logger)
  {
    this.logger = logger;
  }

  /// <summary>
  /// Returns raw variable names for the given document URI (not quoted, not deduplicated).
  /// </summary>
  protected abstract string[] GetKnownVariableNames(string documentUri);

  /// <summary>
  /// Drops blank names, trims the rest and removes exact duplicates; for example, [" a","a ",""]
  /// gives ["a"].
  /// </summary>
  public string[] GetNormalizedKnownVariableNames(string documentUri) =>
    GetKnownVariableNames(documentUri)
      .Where(x => !string.IsNullOrWhiteSpace(x))
      .Select(x => x.Trim())
      .Distinct(StringComparer.Ordinal)
      .ToArray();

  public IPowerFxScope GetOrCreateInstance(string documentUri)
  {
    var knownVariableNames = GetNormalizedKnownVariableNames(documentUri);
    var symbolTable = CreateDomainSymbolTable(knownVariableNames);
    var engine = new RecalcEngine(new PowerFxConfig());
    var parserOptions = PowerFxSettings.CreateParserOptions();
    var underlyingScope = engine.CreateEditorScope(parserOptions, symbolTable);

    return new QuotedVariablesScope(underlyingScope, knownVariableNames);
  }

  private SymbolTable CreateDomainSymbolTable(string[] variableNames)
  {
    var symbolTable = new SymbolTable();
    PfxEnumsHelper.InjectEnumsToSymbols(symbolTable);

    foreach (var name in variableNames)
    {
      // A name the symbol table rejects is logged and skipped, so the remaining names are still
      // declared.
      try
      {
        symbolTable.AddVariable(name, FormulaType.Decimal);
      }
      catch (Exception exception)
      {
        logger.LogWarning(exception, string.Empty);
      }
    }

    return symbolTable;
  }
}
