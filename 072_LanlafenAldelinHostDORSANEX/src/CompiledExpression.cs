using System.Globalization;
using DORSANEX.Core.Localization;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Calculated expression of a control program parameter: numbers, parameter names (plain, or in
/// square brackets when they hold other characters), + - * / ^, unary minus and parentheses.
/// The text is parsed once; each evaluation asks the resolver for the parameter values it names.
/// </summary>
internal sealed class CompiledExpression
{
    private readonly string text;
    private readonly ILocalizationService<LocalizationResources> localizer;
    private readonly Func<Func<string, double>, double> compiled;
    private int position;

    internal CompiledExpression(string text, ILocalizationService<LocalizationResources> localizer)
    {
        this.text = text ?? string.Empty;
        this.localizer = localizer;
        compiled = ParseSum();
        SkipSpaces();
        if (position < this.text.Length)
        {
            throw Error();
        }
    }

    /// <summary>
    /// Evaluates the expression; <paramref name="resolveParameter"/> gives the value of a named parameter.
    /// </summary>
    internal double Evaluate(Func<string, double> resolveParameter) => compiled(resolveParameter);

    private Func<Func<string, double>, double> ParseSum()
    {
        var left = ParseProduct();
        while (true)
        {
            SkipSpaces();
            if (Take('+'))
            {
                var (l, r) = (left, ParseProduct());
                left = resolve => l(resolve) + r(resolve);
            }
            else if (Take('-'))
            {
                var (l, r) = (left, ParseProduct());
                left = resolve => l(resolve) - r(resolve);
            }
            else
            {
                return left;
            }
        }
    }

    private Func<Func<string, double>, double> ParseProduct()
    {
        var left = ParseUnary();
        while (true)
        {
            SkipSpaces();
            if (Take('*'))
            {
                var (l, r) = (left, ParseUnary());
                left = resolve => l(resolve) * r(resolve);
            }
            else if (Take('/'))
            {
                var (l, r) = (left, ParseUnary());
                left = resolve => l(resolve) / r(resolve);
            }
            else
            {
                return left;
            }
        }
    }

    private Func<Func<string, double>, double> ParseUnary()
    {
        SkipSpaces();
        if (Take('-'))
        {
            var operand = ParseUnary();
            return resolve => -operand(resolve);
        }

        if (Take('+'))
        {
            return ParseUnary();
        }

        var value = ParsePrimary();
        SkipSpaces();
        if (Take('^'))
        {
            var exponent = ParseUnary();
            return resolve => Math.Pow(value(resolve), exponent(resolve));
        }

        return value;
    }

    private Func<Func<string, double>, double> ParsePrimary()
    {
        SkipSpaces();
        if (Take('('))
        {
            var inner = ParseSum();
            SkipSpaces();
            if (!Take(')'))
            {
                throw Error();
            }

            return inner;
        }

        if (Take('['))
        {
            var end = text.IndexOf(']', position);
            if (end < 0)
            {
                throw Error();
            }

            var bracketedName = text.Substring(position, end - position).Trim();
            position = end + 1;
            return resolve => resolve(bracketedName);
        }

        var start = position;
        if (position < text.Length && (char.IsDigit(text[position]) || text[position] == '.'))
        {
            while (position < text.Length && (char.IsDigit(text[position]) || text[position] == '.'))
            {
                position++;
            }

            if (position < text.Length && (text[position] == 'e' || text[position] == 'E'))
            {
                position++;
                Take('-');
                Take('+');
                while (position < text.Length && char.IsDigit(text[position]))
                {
                    position++;
                }
            }

            if (!double.TryParse(text.AsSpan(start, position - start), NumberStyles.Float, CultureInfo.InvariantCulture, out var number))
            {
                position = start;
                throw Error();
            }

            return _ => number;
        }

        while (position < text.Length && (char.IsLetterOrDigit(text[position]) || text[position] == '_' || text[position] == '.'))
        {
            position++;
        }

        if (position == start)
        {
            throw Error();
        }

        var name = text.Substring(start, position - start);
        return resolve => resolve(name);
    }

    private bool Take(char symbol)
    {
        if (position < text.Length && text[position] == symbol)
        {
            position++;
            return true;
        }

        return false;
    }

    private void SkipSpaces()
    {
        while (position < text.Length && char.IsWhiteSpace(text[position]))
        {
            position++;
        }
    }

    private Exception Error() =>
        new FormatException(localizer.Translate("errorInCalculatedExpression0AtPosition1", text, position + 1));
}
