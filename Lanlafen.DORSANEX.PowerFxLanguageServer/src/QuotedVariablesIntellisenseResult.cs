/*
 * Wraps an Intellisense result so that global suggestions naming known unquoted variables show
 * quoted text. The replacement range, function overloads and signature help pass through
 * unchanged. Suggestions are wrapped once in the constructor and stored in an array, so repeated
 * enumeration returns the same objects.
 */
using Microsoft.PowerFx.Intellisense;
using System.Collections.Generic;
using System.Linq;
using Microsoft.PowerFx.Intellisense.SignatureHelp;

namespace Lanlafen.DORSANEX.PowerFxLanguageServer;

internal sealed class QuotedVariablesIntellisenseResult : IIntellisenseResult
{
  private readonly IIntellisenseResult innerResult;
  private readonly IReadOnlyList<IIntellisenseSuggestion> suggestions;

  public IEnumerable<IIntellisenseSuggestion> Suggestions => suggestions;
  public int ReplacementStartIndex => innerResult.ReplacementStartIndex;
  public int ReplacementLength => innerResult.ReplacementLength;
  public bool IsFunctionScope => innerResult.IsFunctionScope;
  public int CurrentFunctionOverloadIndex => innerResult.CurrentFunctionOverloadIndex;

  public IEnumerable<IIntellisenseSuggestion> FunctionOverloads => innerResult.FunctionOverloads;

  public SignatureHelp SignatureHelp => innerResult.SignatureHelp;

  public QuotedVariablesIntellisenseResult(IIntellisenseResult innerResult, HashSet<string> unquotedVariableNames)
  {
    this.innerResult = innerResult;
    suggestions = innerResult.Suggestions
      .Select(suggestion => QuoteKnownVariable(suggestion, unquotedVariableNames))
      .ToArray();
  }

  private static IIntellisenseSuggestion QuoteKnownVariable(IIntellisenseSuggestion suggestion, HashSet<string> unquotedVariableNames)
  {
    // Suggestions of other kinds are returned unchanged.
    if (suggestion.Kind != SuggestionKind.Global)
      return suggestion;

    // The display text must equal a name exactly under the set's comparer, which
    // QuotedVariablesScope makes ordinal.
    if (!unquotedVariableNames.Contains(suggestion.DisplayText.Text))
      return suggestion;

    var quotedName = PowerFxIdentifierFormatter.Quote(suggestion.DisplayText.Text);
    return new QuotedVariableSuggestion(suggestion, quotedName);
  }
}
