// Stand-in for Microsoft.PowerFx.Intellisense: what an editor asks of a formula scope (check a formula,
// suggest names at the cursor) and the shape of the suggestions.
namespace Microsoft.PowerFx.Intellisense;

public interface IPowerFxScope
{
  CheckResult Check(string expression);
  IIntellisenseResult Suggest(string expression, int cursorPosition);
  string ConvertToDisplay(string expression);
}

public interface IIntellisenseResult
{
  IEnumerable<IIntellisenseSuggestion> Suggestions { get; }
  /// <summary>Where the text the suggestions replace starts, and how long it is.</summary>
  int ReplacementStartIndex { get; }
  int ReplacementLength { get; }
  bool IsFunctionScope { get; }
  int CurrentFunctionOverloadIndex { get; }
  IEnumerable<IIntellisenseSuggestion> FunctionOverloads { get; }
  SignatureHelp.SignatureHelp SignatureHelp { get; }
}

public interface IIntellisenseSuggestion
{
  SuggestionKind Kind { get; }
  SuggestionIconKind IconKind { get; }
  UIString DisplayText { get; }
  bool HasErrors { get; }
  string FunctionParameterDescription { get; }
  string Definition { get; }
  bool IsTypeMatch { get; }
  IEnumerable<IIntellisenseSuggestion> Overloads { get; }
  bool ShouldPreselect { get; }
}

/// <summary>Global: a variable; Enum: an option set; EnumValue: one of its choices.</summary>
public enum SuggestionKind
{
  Global,
  Enum,
  EnumValue
}

public enum SuggestionIconKind
{
  Other
}

/// <summary>Text with the part matching what was typed; -1 for no highlight.</summary>
public class UIString
{
  public string Text { get; }
  public int HighlightStart { get; }
  public int HighlightEnd { get; }

  public UIString(string text, int highlightStart, int highlightEnd)
  {
    Text = text;
    HighlightStart = highlightStart;
    HighlightEnd = highlightEnd;
  }
}
