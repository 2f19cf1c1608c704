using System.Globalization;
using Sprache;

namespace DORSANEX.Kpi.Runtime.Parsing;

/// <summary>
/// Parses a value definition into an expression tree: numbers (with an optional time suffix
/// sec/min/hr, read as minutes), variables (a "~" data tag prefix allowed), function calls,
/// parentheses, unary minus and binary operators bound by the precedence table, highest first;
/// operators of one row bind left to right. A syntax error throws Sprache's ParseException,
/// whose message gives the line and column.
/// </summary>
public class ExpressionsParser
{
    public static readonly string[][] DefaultPrecedenceTable =
    {
        new[] { "^" },
        new[] { "*", "/" },
        new[] { "+", "-" },
        new[] { ">=", "<=", ">", "<", "==", "!=" },
        new[] { "&" },
        new[] { "|" },
        new[] { "??", "?" }
    };

    /// <summary>
    /// Suffix hints of the syntax help; window widths, gate durations and idle timeouts are
    /// minutes, so 30sec is 0.5 and 2hr is 120.
    /// </summary>
    private static readonly Dictionary<string, double> TimeSuffixMinutes = new()
    {
        ["sec"] = 1d / 60,
        ["min"] = 1d,
        ["hr"] = 60d
    };

    private readonly Parser<IExpression> parser;

    /// <param name="variableValidator">Names for which it returns false are not accepted as variables.</param>
    /// <param name="precedenceTable">Operator rows, highest precedence first.</param>
    public ExpressionsParser(Func<string, bool> variableValidator, string[][] precedenceTable = null)
    {
        precedenceTable ??= DefaultPrecedenceTable;

        Parser<IExpression> expression = null;
        var expressionRef = Parse.Ref(() => expression);

        var identifier =
            from first in Parse.Letter.Or(Parse.Chars('_', NameConventions.DataTagPrefix[0]))
            from rest in Parse.LetterOrDigit.Or(Parse.Char('_')).Many().Text()
            select first + rest;

        var digits = Parse.Digit.AtLeastOnce().Text();
        var number =
            from integral in digits
            from fraction in Parse.Char('.').Then(_ => digits).Optional()
            from suffix in TimeSuffixMinutes.Keys
                .Select(s => Parse.String(s).Text())
                .Aggregate((a, b) => a.Or(b))
                .Then(s => Parse.LetterOrDigit.Not().Return(s))
                .Optional()
            let value = double.Parse(integral + (fraction.IsDefined ? "." + fraction.Get() : ""), CultureInfo.InvariantCulture)
            select (IExpression)new Constant(suffix.IsDefined ? value * TimeSuffixMinutes[suffix.Get()] : value);

        var call =
            from name in identifier
            from open in Parse.Char('(').Token()
            from args in expressionRef.DelimitedBy(Parse.Char(',').Token()).Optional()
            from close in Parse.Char(')').Token()
            select (IExpression)new Function(name, args.GetOrElse(Enumerable.Empty<IExpression>()).ToArray());

        var variable =
            from name in identifier
            where variableValidator(name)
            select (IExpression)new Variable(name);

        var parenthesized =
            from open in Parse.Char('(').Token()
            from inner in expressionRef
            from close in Parse.Char(')').Token()
            select inner;

        Parser<IExpression> operand = null;
        var operandRef = Parse.Ref(() => operand);
        var negation =
            from minus in Parse.Char('-').Token()
            from inner in operandRef
            select (IExpression)new BinaryExpression("-", new Constant(0), inner);

        operand = number.Or(call).Or(variable).Or(parenthesized).Or(negation).Token();

        var level = operand;
        foreach (var row in precedenceTable)
        {
            // Longer operators first, so ">=" is not read as ">" followed by "=".
            var op = row.OrderByDescending(o => o.Length)
                .Select(o => Parse.String(o).Text().Token())
                .Aggregate((a, b) => a.Or(b));
            level = Parse.ChainOperator(op, level, (o, l, r) => (IExpression)new BinaryExpression(o, l, r));
        }

        expression = level;
        parser = expression.Token().End();
    }

    public IExpression ParseExpression(string text) => parser.Parse(text ?? string.Empty);
}
