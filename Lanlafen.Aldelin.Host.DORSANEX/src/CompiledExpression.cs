using System.Globalization;
using System.Reflection;
using DORSANEX.Core.Localization;
using Sprache;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// A parameter's calculated expression, parsed once into expression nodes: numbers, parameter
/// names, function calls of <see cref="Math"/> (abs, min, max, sqrt, round...), parentheses,
/// unary minus and the operators ^, * /, + - (highest first, left to right). Evaluating asks the
/// caller for the value of each parameter name it meets.
/// </summary>
internal class CompiledExpression
{
    private static readonly string[][] PrecedenceTable =
    {
        new[] { "^" },
        new[] { "*", "/" },
        new[] { "+", "-" }
    };

    private static readonly Parser<IExpression> Parser = CreateParser();

    private readonly IExpression expression;
    private readonly ILocalizationService<LocalizationResources> localizer;

    /// <summary>
    /// A syntax error throws Sprache's ParseException, whose message gives the line and column.
    /// </summary>
    public CompiledExpression(string expression, ILocalizationService<LocalizationResources> localizer)
    {
        this.expression = Parser.Parse(expression ?? string.Empty);
        this.localizer = localizer;
    }

    public double Evaluate(Func<string, double> parameterValue)
    {
        return expression.GetValue(new Interpretator(parameterValue, localizer));
    }

    private static Parser<IExpression> CreateParser()
    {
        Parser<IExpression> expression = null;
        var expressionRef = Parse.Ref(() => expression);

        var identifier =
            from first in Parse.Letter.Or(Parse.Char('_'))
            from rest in Parse.LetterOrDigit.Or(Parse.Char('_')).Many().Text()
            select first + rest;

        var digits = Parse.Digit.AtLeastOnce().Text();
        var number =
            from integral in digits
            from fraction in Parse.Char('.').Then(_ => digits).Optional()
            select (IExpression)new Constant(double.Parse(integral + (fraction.IsDefined ? "." + fraction.Get() : ""), CultureInfo.InvariantCulture));

        var call =
            from name in identifier
            from open in Parse.Char('(').Token()
            from args in expressionRef.DelimitedBy(Parse.Char(',').Token()).Optional()
            from close in Parse.Char(')').Token()
            select (IExpression)new Function(name, args.GetOrElse(Enumerable.Empty<IExpression>()).ToArray());

        var variable = identifier.Select(name => (IExpression)new Variable(name));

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
        foreach (var row in PrecedenceTable)
        {
            var op = row.Select(o => Parse.String(o).Text().Token()).Aggregate((a, b) => a.Or(b));
            level = Parse.ChainOperator(op, level, (o, l, r) => (IExpression)new BinaryExpression(o, l, r));
        }

        expression = level;
        return expression.Token().End();
    }

    private class Interpretator(Func<string, double> parameterValue, ILocalizationService<LocalizationResources> localizer) : IInterpretator<double>
    {
        public double Variable(string name) => parameterValue(name);

        public double Constant(double value) => value;

        public double BinaryExpression(string operand, IExpression left, IExpression right)
        {
            var l = left.GetValue(this);
            var r = right.GetValue(this);
            return operand switch
            {
                "^" => Math.Pow(l, r),
                "*" => l * r,
                "/" => l / r,
                "+" => l + r,
                "-" => l - r,
                _ => throw new NotSupportedException(operand)
            };
        }

        /// <summary>
        /// Calls the <see cref="Math"/> method of that name (any case) taking that many doubles.
        /// </summary>
        public double Function(string functionName, IExpression[] args)
        {
            var method = typeof(Math).GetMethods(BindingFlags.Public | BindingFlags.Static)
                .FirstOrDefault(m => string.Equals(m.Name, functionName, StringComparison.OrdinalIgnoreCase)
                                     && m.ReturnType == typeof(double)
                                     && m.GetParameters().Length == args.Length
                                     && m.GetParameters().All(p => p.ParameterType == typeof(double)))
                ?? throw new Exception(localizer.Translate("calculatedExpressionParameter0IsUnknownOrNotConfigured", functionName));
            return (double)method.Invoke(null, args.Select(arg => (object)arg.GetValue(this)).ToArray());
        }
    }
}
