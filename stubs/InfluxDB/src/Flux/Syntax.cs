// Stands in for the Flux language front end of an InfluxDB 2 server: the tokens and expressions of the part
// of Flux that queries are written in here (assignments, functions with pipe parameters and blocks, calls
// with named arguments, pipes, arrays, record indexing, comparisons, regular expressions, and, or, not,
// string, number, duration and time literals).
using System.Globalization;
using System.Text;

namespace InfluxDB.StandIn.Flux;

public class FluxException(string message) : Exception(message);

public enum TokenKind { Ident, String, Regex, Int, Float, Duration, Time, Punct, End }

public record Token(TokenKind Kind, string Text, int Position);

public static class Lexer
{
    private static readonly string[] Puncts = ["|>", "=>", "==", "!=", "=~", "!~", "<=", ">=", "<-", "(", ")", "[", "]", "{", "}", ",", ":", "=", "<", ">", "+", "-", "*", "/", "."];

    public static List<Token> Tokenize(string text)
    {
        var tokens = new List<Token>();
        var i = 0;
        while (i < text.Length)
        {
            var c = text[i];
            if (char.IsWhiteSpace(c)) { i++; continue; }
            if (c == '/' && i + 1 < text.Length && text[i + 1] == '/')
            {
                while (i < text.Length && text[i] != '\n') i++;
                continue;
            }
            var start = i;
            if (char.IsLetter(c) || c == '_')
            {
                while (i < text.Length && (char.IsLetterOrDigit(text[i]) || text[i] == '_')) i++;
                tokens.Add(new Token(TokenKind.Ident, text[start..i], start));
            }
            else if (c == '"')
            {
                var value = new StringBuilder();
                i++;
                while (i < text.Length && text[i] != '"')
                {
                    if (text[i] == '\\' && i + 1 < text.Length)
                    {
                        i++;
                        value.Append(text[i] switch { 'n' => '\n', 't' => '\t', 'r' => '\r', var e => e });
                    }
                    else
                        value.Append(text[i]);
                    i++;
                }
                if (i >= text.Length) throw new FluxException($"unterminated string at {start}");
                i++;
                tokens.Add(new Token(TokenKind.String, value.ToString(), start));
            }
            else if (char.IsDigit(c))
            {
                while (i < text.Length && char.IsDigit(text[i])) i++;
                if (i < text.Length && text[i] == '-' && i - start == 4)
                {
                    while (i < text.Length && (char.IsDigit(text[i]) || "-:+.TZ".Contains(text[i]))) i++;
                    tokens.Add(new Token(TokenKind.Time, text[start..i], start));
                }
                else if (i < text.Length && char.IsLetter(text[i]))
                {
                    // A duration: one or more magnitude-unit pairs, e.g. 1h30m or 1000y.
                    while (i < text.Length && char.IsLetterOrDigit(text[i])) i++;
                    tokens.Add(new Token(TokenKind.Duration, text[start..i], start));
                }
                else if (i + 1 < text.Length && text[i] == '.' && char.IsDigit(text[i + 1]))
                {
                    i++;
                    while (i < text.Length && char.IsDigit(text[i])) i++;
                    tokens.Add(new Token(TokenKind.Float, text[start..i], start));
                }
                else
                    tokens.Add(new Token(TokenKind.Int, text[start..i], start));
            }
            else if (c == '/' && RegexMayFollow(tokens))
            {
                var value = new StringBuilder();
                i++;
                while (i < text.Length && text[i] != '/')
                {
                    if (text[i] == '\\' && i + 1 < text.Length && text[i + 1] == '/')
                        i++;
                    value.Append(text[i]);
                    i++;
                }
                if (i >= text.Length) throw new FluxException($"unterminated regular expression at {start}");
                i++;
                tokens.Add(new Token(TokenKind.Regex, value.ToString(), start));
            }
            else
            {
                var punct = Puncts.FirstOrDefault(p => string.CompareOrdinal(text, i, p, 0, p.Length) == 0)
                    ?? throw new FluxException($"unexpected character '{c}' at {i}");
                i += punct.Length;
                tokens.Add(new Token(TokenKind.Punct, punct, start));
            }
        }
        tokens.Add(new Token(TokenKind.End, "", text.Length));
        return tokens;
    }

    private static bool RegexMayFollow(List<Token> tokens)
    {
        if (tokens.Count == 0) return true;
        var last = tokens[^1];
        return last.Kind == TokenKind.Punct && last.Text is not (")" or "]" or "}")
            || last.Kind == TokenKind.Ident && last.Text is "and" or "or" or "not" or "return";
    }
}

public abstract record Expr;
public record Literal(object Value) : Expr;
public record DurationLiteral(string Text) : Expr;
public record Identifier(string Name) : Expr;
public record ArrayExpr(List<Expr> Items) : Expr;
public record IndexExpr(Expr Target, Expr Index) : Expr;
public record MemberExpr(Expr Target, string Name) : Expr;
public record CallExpr(Expr Callee, List<(string Name, Expr Value)> Arguments) : Expr;
public record PipeExpr(Expr Argument, CallExpr Call) : Expr;
public record UnaryExpr(string Operator, Expr Operand) : Expr;
public record BinaryExpr(string Operator, Expr Left, Expr Right) : Expr;
public record FunctionExpr(List<(string Name, Expr Default, bool Pipe)> Parameters, List<Statement> Body) : Expr;

public abstract record Statement;
public record Assignment(string Name, Expr Value) : Statement;
public record ReturnStatement(Expr Value) : Statement;
public record ExpressionStatement(Expr Value) : Statement;

public class Parser
{
    private readonly List<Token> tokens;
    private int position;

    private Parser(List<Token> tokens) => this.tokens = tokens;

    public static List<Statement> Parse(string text)
    {
        var parser = new Parser(Lexer.Tokenize(text));
        var statements = new List<Statement>();
        while (parser.Peek.Kind != TokenKind.End)
            statements.Add(parser.ParseStatement());
        return statements;
    }

    private Token Peek => tokens[position];
    private Token PeekAt(int offset) => tokens[Math.Min(position + offset, tokens.Count - 1)];
    private Token Next() => tokens[position++];
    private bool IsPunct(string text) => Peek.Kind == TokenKind.Punct && Peek.Text == text;
    private bool IsKeyword(string text) => Peek.Kind == TokenKind.Ident && Peek.Text == text;

    private Token Expect(string punct)
    {
        if (!IsPunct(punct))
            throw new FluxException($"expected '{punct}' at {Peek.Position}, got '{Peek.Text}'");
        return Next();
    }

    private string ExpectIdent()
    {
        if (Peek.Kind != TokenKind.Ident)
            throw new FluxException($"expected an identifier at {Peek.Position}, got '{Peek.Text}'");
        return Next().Text;
    }

    private Statement ParseStatement()
    {
        if (IsKeyword("return"))
        {
            Next();
            return new ReturnStatement(ParseExpression());
        }
        if (Peek.Kind == TokenKind.Ident && PeekAt(1).Kind == TokenKind.Punct && PeekAt(1).Text == "=")
        {
            var name = Next().Text;
            Next();
            return new Assignment(name, ParseExpression());
        }
        return new ExpressionStatement(ParseExpression());
    }

    private Expr ParseExpression() => ParseOr();

    private Expr ParseOr()
    {
        var left = ParseAnd();
        while (IsKeyword("or")) { Next(); left = new BinaryExpr("or", left, ParseAnd()); }
        return left;
    }

    private Expr ParseAnd()
    {
        var left = ParseNot();
        while (IsKeyword("and")) { Next(); left = new BinaryExpr("and", left, ParseNot()); }
        return left;
    }

    private Expr ParseNot()
    {
        if (IsKeyword("not")) { Next(); return new UnaryExpr("not", ParseNot()); }
        return ParseComparison();
    }

    private Expr ParseComparison()
    {
        var left = ParseAdditive();
        while (Peek.Kind == TokenKind.Punct && Peek.Text is "==" or "!=" or "=~" or "!~" or "<" or ">" or "<=" or ">=")
            left = new BinaryExpr(Next().Text, left, ParseAdditive());
        return left;
    }

    private Expr ParseAdditive()
    {
        var left = ParseMultiplicative();
        while (Peek.Kind == TokenKind.Punct && Peek.Text is "+" or "-")
            left = new BinaryExpr(Next().Text, left, ParseMultiplicative());
        return left;
    }

    private Expr ParseMultiplicative()
    {
        var left = ParseUnary();
        while (Peek.Kind == TokenKind.Punct && Peek.Text is "*" or "/")
            left = new BinaryExpr(Next().Text, left, ParseUnary());
        return left;
    }

    private Expr ParseUnary()
    {
        if (IsPunct("-")) { Next(); return new UnaryExpr("-", ParseUnary()); }
        return ParsePostfix();
    }

    private Expr ParsePostfix()
    {
        var expr = ParsePrimary();
        while (true)
        {
            if (IsPunct("(")) expr = ParseCall(expr);
            else if (IsPunct("[")) { Next(); var index = ParseExpression(); Expect("]"); expr = new IndexExpr(expr, index); }
            else if (IsPunct(".")) { Next(); expr = new MemberExpr(expr, ExpectIdent()); }
            else if (IsPunct("|>"))
            {
                Next();
                var callee = ParsePrimary();
                while (IsPunct(".")) { Next(); callee = new MemberExpr(callee, ExpectIdent()); }
                expr = new PipeExpr(expr, ParseCall(callee));
            }
            else return expr;
        }
    }

    private CallExpr ParseCall(Expr callee)
    {
        Expect("(");
        var arguments = new List<(string, Expr)>();
        while (!IsPunct(")"))
        {
            var name = ExpectIdent();
            Expect(":");
            arguments.Add((name, ParseExpression()));
            if (!IsPunct(")")) Expect(",");
        }
        Expect(")");
        return new CallExpr(callee, arguments);
    }

    private Expr ParsePrimary()
    {
        var token = Peek;
        switch (token.Kind)
        {
            case TokenKind.String: Next(); return new Literal(token.Text);
            case TokenKind.Regex: Next(); return new Literal(new System.Text.RegularExpressions.Regex(token.Text));
            case TokenKind.Int: Next(); return new Literal(long.Parse(token.Text, CultureInfo.InvariantCulture));
            case TokenKind.Float: Next(); return new Literal(double.Parse(token.Text, CultureInfo.InvariantCulture));
            case TokenKind.Duration: Next(); return new DurationLiteral(token.Text);
            case TokenKind.Time:
                Next();
                try { return new Literal(new FluxTime(Times.Parse(token.Text))); }
                catch (FormatException e) { throw new FluxException(e.Message); }
            case TokenKind.Ident:
                Next();
                return token.Text switch
                {
                    "true" => new Literal(true),
                    "false" => new Literal(false),
                    _ => new Identifier(token.Text)
                };
        }
        if (IsPunct("["))
        {
            Next();
            var items = new List<Expr>();
            while (!IsPunct("]"))
            {
                items.Add(ParseExpression());
                if (!IsPunct("]")) Expect(",");
            }
            Expect("]");
            return new ArrayExpr(items);
        }
        if (IsPunct("("))
        {
            var function = TryParseFunction();
            if (function != null) return function;
            Next();
            var inner = ParseExpression();
            Expect(")");
            return inner;
        }
        throw new FluxException($"unexpected '{token.Text}' at {token.Position}");
    }

    /// <summary>
    /// (a, b=default, tables=&lt;-) =&gt; expression or { statements }; null when the brackets hold an
    /// ordinary expression.
    /// </summary>
    private FunctionExpr TryParseFunction()
    {
        var saved = position;
        try
        {
            Expect("(");
            var parameters = new List<(string, Expr, bool)>();
            while (!IsPunct(")"))
            {
                var name = ExpectIdent();
                Expr defaultValue = null;
                var pipe = false;
                if (IsPunct("="))
                {
                    Next();
                    if (IsPunct("<-")) { Next(); pipe = true; }
                    else defaultValue = ParseExpression();
                }
                parameters.Add((name, defaultValue, pipe));
                if (!IsPunct(")")) Expect(",");
            }
            Expect(")");
            Expect("=>");
            if (IsPunct("{"))
            {
                Next();
                var body = new List<Statement>();
                while (!IsPunct("}"))
                    body.Add(ParseStatement());
                Expect("}");
                return new FunctionExpr(parameters, body);
            }
            return new FunctionExpr(parameters, [new ReturnStatement(ParseExpression())]);
        }
        catch (FluxException) when (position >= saved)
        {
            position = saved;
            return null;
        }
    }
}
