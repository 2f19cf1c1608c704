/*
 * Decorates a Power Fx editor scope: Check and ConvertToDisplay are forwarded as they are, and
 * Suggest results are wrapped so that known variables appear quoted.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.PowerFx;
using Microsoft.PowerFx.Intellisense;

namespace Lanlafen.DORSANEX.PowerFxLanguageServer;

internal sealed class QuotedVariablesScope : IPowerFxScope
{
  private readonly IPowerFxScope innerScope;
  private readonly HashSet<string> unquotedVariableNames;

  public QuotedVariablesScope(IPowerFxScope innerScope, string[] normalizedVariableNames)
  {
    this.innerScope = innerScope;
    // Names already wrapped in apostrophes are left out so they are not quoted twice; for example,
    // 'x' is excluded and x is kept.
    unquotedVariableNames = normalizedVariableNames
      .Where(name => !PowerFxIdentifierFormatter.IsQuoted(name))
      .ToHashSet(System.StringComparer.Ordinal);
  }

  public CheckResult Check(string expression) => innerScope.Check(expression);

  public IIntellisenseResult Suggest(string expression, int cursorPosition)
  {
    var result = innerScope.Suggest(expression, cursorPosition);
    return new QuotedVariablesIntellisenseResult(result, unquotedVariableNames);
  }

  public string ConvertToDisplay(string expression) => innerScope.ConvertToDisplay(expression);
}
