/*
 * Wraps one Intellisense suggestion so that its display text is the quoted variable name, while
 * every other member comes from the wrapped suggestion. The highlight range moves one position
 * right to make room for the leading apostrophe. For example, abc highlighted from 0 to 2 becomes
 * 'abc' highlighted from 1 to 3.
 */
using Microsoft.PowerFx.Intellisense;
using System.Collections.Generic;

namespace Lanlafen.DORSANEX.PowerFxLanguageServer;

internal sealed class QuotedVariableSuggestion : IIntellisenseSuggestion
{
  private readonly IIntellisenseSuggestion innerSuggestion;

  public SuggestionKind Kind => innerSuggestion.Kind;
  public SuggestionIconKind IconKind => innerSuggestion.IconKind;
  public UIString DisplayText { get; }
  public bool HasErrors => innerSuggestion.HasErrors;
  public string? FunctionParameterDescription => innerSuggestion.FunctionParameterDescription;
  public string? Definition => innerSuggestion.Definition;
  public bool IsTypeMatch => innerSuggestion.IsTypeMatch;
  public IEnumerable<IIntellisenseSuggestion> Overloads => innerSuggestion.Overloads;
  public bool ShouldPreselect => innerSuggestion.ShouldPreselect;

  public QuotedVariableSuggestion(IIntellisenseSuggestion innerSuggestion, string quotedName)
  {
    this.innerSuggestion = innerSuggestion;
    DisplayText = CreateQuotedDisplayText(innerSuggestion.DisplayText, quotedName);
  }

  private static UIString CreateQuotedDisplayText(UIString original, string quotedName)
  {
    // Negative indices become -1 rather than being shifted.
    var highlightStart = original.HighlightStart < 0 ? -1 : original.HighlightStart + 1;
    var highlightEnd = original.HighlightEnd < 0 ? -1 : original.HighlightEnd + 1;

    return new UIString(quotedName, highlightStart, highlightEnd);
  }
}
