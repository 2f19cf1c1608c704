// Stand-in for Microsoft.PowerFx's RecalcEngine, PowerFxConfig and ParserOptions. Parse finds lexical and
// bracket errors; Check also binds every name against a symbol table. Formulas are not evaluated (README.md).
using System.Globalization;

namespace Microsoft.PowerFx;

public sealed class PowerFxConfig
{
}

public class ParserOptions
{
  public CultureInfo Culture { get; set; }
}

public partial class RecalcEngine
{
  public RecalcEngine(PowerFxConfig powerFxConfig = null)
  {
  }

  public ParseResult Parse(string expressionText, ParserOptions options = null)
  {
    var errors = new List<ExpressionError>();
    FormulaScanner.Scan(expressionText, errors);
    return new ParseResult(errors);
  }

  /// <summary>Parse errors first, then one error for each name the symbol table doesn't know.</summary>
  public CheckResult Check(string expressionText, ParserOptions options = null, SymbolTable symbolTable = null)
  {
    var errors = new List<ExpressionError>();
    var tokens = FormulaScanner.Scan(expressionText, errors);
    FormulaScanner.BindNames(tokens, symbolTable ?? new SymbolTable(), errors);
    return new CheckResult(errors);
  }
}

public sealed class ParseResult
{
  internal ParseResult(IReadOnlyList<ExpressionError> errors) => Errors = errors;

  public IEnumerable<ExpressionError> Errors { get; }
}
