// Part of the Microsoft.PowerFx stand-in: the formula scope an editor works against, made by
// RecalcEngine.CreateEditorScope. Suggestions are the symbol table's names that start with the name typed
// at the cursor, or after "OptionSet." that set's choices.
using Microsoft.PowerFx.Intellisense;

namespace Microsoft.PowerFx;

public partial class RecalcEngine
{
  public IPowerFxScope CreateEditorScope(ParserOptions options, SymbolTable symbolTable) => new EditorScope(this, options, symbolTable);

  private sealed class EditorScope(RecalcEngine engine, ParserOptions options, SymbolTable symbolTable) : IPowerFxScope
  {
    public CheckResult Check(string expression) => engine.Check(expression, options, symbolTable);

    /// <summary>The stand-in has no display names, so the text is already in display form.</summary>
    public string ConvertToDisplay(string expression) => expression;

    public IIntellisenseResult Suggest(string expression, int cursorPosition)
    {
      var start = cursorPosition;
      while (start > 0 && (char.IsLetterOrDigit(expression[start - 1]) || expression[start - 1] == '_'))
        start--;
      if (start > 0 && expression[start - 1] == '\'')
        start--;
      var typed = expression[start..cursorPosition].TrimStart('\'');

      var candidates = symbolTable.VariableNames.Select(name => (name, SuggestionKind.Global))
        .Concat(symbolTable.OptionSetNames.Select(name => (name, SuggestionKind.Enum)));
      var owner = start > 0 && expression[start - 1] == '.' ? NameBefore(expression, start - 1) : null;
      if (owner != null && symbolTable.TryGetOptionSet(owner, out var optionSet))
        candidates = optionSet.Options.Keys.Select(choice => (choice.Value, SuggestionKind.EnumValue));

      var suggestions = candidates
        .Where(candidate => candidate.Item1.StartsWith(typed, StringComparison.OrdinalIgnoreCase))
        .OrderBy(candidate => candidate.Item1, StringComparer.Ordinal)
        .Select(candidate => new Suggestion(candidate.Item2,
          new UIString(candidate.Item1, typed.Length > 0 ? 0 : -1, typed.Length > 0 ? typed.Length : -1)))
        .ToArray();
      return new Result(suggestions, start, cursorPosition - start);
    }

    private static string NameBefore(string expression, int end)
    {
      var quoted = end >= 2 && expression[end - 1] == '\'';
      var start = quoted ? expression.LastIndexOf('\'', end - 2) : end;
      if (quoted)
        return start < 0 ? null : expression[(start + 1)..(end - 1)];
      while (start > 0 && (char.IsLetterOrDigit(expression[start - 1]) || expression[start - 1] == '_'))
        start--;
      return expression[start..end];
    }
  }

  private sealed record Suggestion(SuggestionKind Kind, UIString DisplayText) : IIntellisenseSuggestion
  {
    public SuggestionIconKind IconKind => SuggestionIconKind.Other;
    public bool HasErrors => false;
    public string FunctionParameterDescription => null;
    public string Definition => null;
    public bool IsTypeMatch => false;
    public IEnumerable<IIntellisenseSuggestion> Overloads => [];
    public bool ShouldPreselect => false;
  }

  private sealed record Result(IIntellisenseSuggestion[] Items, int ReplacementStartIndex, int ReplacementLength) : IIntellisenseResult
  {
    public IEnumerable<IIntellisenseSuggestion> Suggestions => Items;
    public bool IsFunctionScope => false;
    public int CurrentFunctionOverloadIndex => -1;
    public IEnumerable<IIntellisenseSuggestion> FunctionOverloads => [];
    public Intellisense.SignatureHelp.SignatureHelp SignatureHelp => null;
  }
}
