// Part of the Microsoft.PowerFx stand-in: splits a formula into tokens and binds its names. It knows the
// lexical form of formulas (names, 'quoted names', "text", numbers, operators, brackets, comments), not
// their grammar or types.
using Microsoft.PowerFx.Core.Utils;

namespace Microsoft.PowerFx;

internal enum TokenKind
{
  Name,
  Number,
  Text,
  Operator,
  Open,
  Close,
  Dot
}

internal readonly record struct Token(TokenKind Kind, string Text, int Start, bool Quoted = false);

internal static class FormulaScanner
{
  /// <summary>Words that are operators or literals, never names.</summary>
  private static readonly HashSet<string> Keywords = new(StringComparer.Ordinal) { "true", "false", "And", "Or", "Not", "in", "exactin" };

  private static readonly string[] TwoCharOperators = ["<>", "<=", ">=", "&&", "||"];
  private const string OneCharOperators = "+-*/^&=<>!%,;:@";

  internal static List<Token> Scan(string formula, List<ExpressionError> errors)
  {
    var tokens = new List<Token>();
    var openBrackets = new Stack<Token>();
    var i = 0;
    while (i < formula.Length)
    {
      var c = formula[i];
      var start = i;
      if (char.IsWhiteSpace(c))
        i++;
      else if (c == '/' && i + 1 < formula.Length && formula[i + 1] == '/')
        i = formula.IndexOf('\n', i) is var end and >= 0 ? end : formula.Length;
      else if (c == '/' && i + 1 < formula.Length && formula[i + 1] == '*')
      {
        var end = formula.IndexOf("*/", i + 2, StringComparison.Ordinal);
        if (end < 0)
          errors.Add(Error("ErrUnterminatedComment", start, "The comment has no closing */."));
        i = end < 0 ? formula.Length : end + 2;
      }
      else if (c == '"' || c == '\'')
      {
        var text = ReadDelimited(formula, ref i, c, out var closed);
        if (!closed)
          errors.Add(c == '"'
            ? Error("ErrUnterminatedText", start, "The text has no closing double quote.")
            : Error("ErrUnterminatedName", start, "The quoted name has no closing single quote."));
        tokens.Add(new Token(c == '"' ? TokenKind.Text : TokenKind.Name, text, start, Quoted: c == '\''));
      }
      else if (char.IsDigit(c) || (c == '.' && i + 1 < formula.Length && char.IsDigit(formula[i + 1])))
        tokens.Add(new Token(TokenKind.Number, ReadNumber(formula, ref i), start));
      else if (char.IsLetter(c) || c == '_')
      {
        while (i < formula.Length && (char.IsLetterOrDigit(formula[i]) || formula[i] == '_'))
          i++;
        tokens.Add(new Token(TokenKind.Name, formula[start..i], start));
      }
      else if (c == '.')
      {
        i++;
        tokens.Add(new Token(TokenKind.Dot, ".", start));
      }
      else if (c is '(' or '[' or '{')
      {
        i++;
        var token = new Token(TokenKind.Open, c.ToString(), start);
        openBrackets.Push(token);
        tokens.Add(token);
      }
      else if (c is ')' or ']' or '}')
      {
        i++;
        if (openBrackets.Count == 0 || "([{"[")]}".IndexOf(c)] != openBrackets.Pop().Text[0])
          errors.Add(Error("ErrUnexpectedBracket", start, $"Unexpected '{c}'."));
        tokens.Add(new Token(TokenKind.Close, c.ToString(), start));
      }
      else if (i + 1 < formula.Length && TwoCharOperators.Contains(formula.Substring(i, 2)))
      {
        i += 2;
        tokens.Add(new Token(TokenKind.Operator, formula[start..i], start));
      }
      else if (OneCharOperators.IndexOf(c) >= 0)
      {
        i++;
        tokens.Add(new Token(TokenKind.Operator, c.ToString(), start));
      }
      else
      {
        i++;
        errors.Add(Error("ErrUnexpectedCharacter", start, $"Unexpected character '{c}'."));
      }
    }

    foreach (var bracket in openBrackets)
      errors.Add(Error("ErrUnclosedBracket", bracket.Start, $"'{bracket.Text}' is never closed."));
    return tokens;
  }

  /// <summary>
  /// A name followed by '(' is a function call, a name after '.' a member and one before ':' a record field;
  /// every other name must be a variable or an option set of the table, and a member of an option set one
  /// of its choices.
  /// </summary>
  internal static void BindNames(List<Token> tokens, SymbolTable symbolTable, List<ExpressionError> errors)
  {
    for (var i = 0; i < tokens.Count; i++)
    {
      var token = tokens[i];
      if (token.Kind != TokenKind.Name || (!token.Quoted && Keywords.Contains(token.Text)))
        continue;
      if (i > 0 && tokens[i - 1].Kind == TokenKind.Dot)
        continue;
      var next = i + 1 < tokens.Count ? tokens[i + 1] : default;
      if ((next.Kind == TokenKind.Open && next.Text == "(") || (next.Kind == TokenKind.Operator && next.Text == ":"))
        continue;

      if (symbolTable.TryGetOptionSet(token.Text, out var optionSet))
      {
        if (next.Kind == TokenKind.Dot && i + 2 < tokens.Count && tokens[i + 2].Kind == TokenKind.Name
            && !optionSet.Options.ContainsKey(new DName(tokens[i + 2].Text)))
          errors.Add(new ExpressionError
          {
            MessageKey = "ErrUnknownOption", MessageArgs = [tokens[i + 2].Text, token.Text], Start = tokens[i + 2].Start,
            Message = $"'{tokens[i + 2].Text}' is not a choice of '{token.Text}'."
          });
      }
      else if (!symbolTable.ContainsVariable(token.Text))
        errors.Add(new ExpressionError
        {
          MessageKey = "ErrInvalidName", MessageArgs = [token.Text], Start = token.Start,
          Message = $"Name isn't valid. '{token.Text}' isn't recognized."
        });
    }
  }

  /// <summary>Reads from an opening quote to its closing one; a doubled quote stands for one quote.</summary>
  private static string ReadDelimited(string formula, ref int i, char quote, out bool closed)
  {
    var text = new System.Text.StringBuilder();
    i++;
    while (i < formula.Length)
    {
      if (formula[i] == quote)
      {
        if (i + 1 < formula.Length && formula[i + 1] == quote)
        {
          text.Append(quote);
          i += 2;
          continue;
        }
        i++;
        closed = true;
        return text.ToString();
      }
      text.Append(formula[i++]);
    }
    closed = false;
    return text.ToString();
  }

  private static string ReadNumber(string formula, ref int i)
  {
    var start = i;
    while (i < formula.Length && (char.IsDigit(formula[i]) || formula[i] == '.'))
      i++;
    if (i < formula.Length && formula[i] is 'e' or 'E')
    {
      var exponent = i + 1 < formula.Length && formula[i + 1] is '+' or '-' ? i + 2 : i + 1;
      if (exponent < formula.Length && char.IsDigit(formula[exponent]))
      {
        i = exponent;
        while (i < formula.Length && char.IsDigit(formula[i]))
          i++;
      }
    }
    return formula[start..i];
  }

  private static ExpressionError Error(string messageKey, int start, string message)
    => new() { MessageKey = messageKey, Start = start, Message = message };
}
