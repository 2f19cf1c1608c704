/*
 * Holds shared Sprache building blocks for the entity parsers. AsObject widens a typed parser to
 * object. BaseParser supplies a comment parser, an identifier parser, a Line wrapper for
 * statements ending in a semicolon, and a Sequence parser for comma lists inside parentheses.
 */
using Sprache;
using System;
using System.Linq;

namespace DORSANEX.StepFile.Parser
{
    internal static class ParserExtensions
    {
        /// <summary>
        /// Boxes each result to object, so parsers of different result types can be stored
        /// together.
        /// </summary>
        public static Parser<object> AsObject<T>(this Parser<T> parser)
        {
            return Parse.Select(parser, x => (object)x);
        }
    }

    public abstract class BaseParser
    {
        public static readonly CommentParser Comment = new CommentParser("/*", "*/", "\r\n");
        /// <summary>
        /// Matches a letter or digit followed by letters, digits or underscores; Token trims the
        /// whitespace around it.
        /// </summary>
        protected static readonly Parser<string> Name = Parse.Identifier(Parse.LetterOrDigit, Parse.LetterOrDigit.Or(Parse.Char('_'))).Token();

        /// <summary>
        /// Skips leading whitespace, then reads the content, a ';', any trailing comments and any
        /// line endings, and returns only the content.
        /// </summary>
        protected static Parser<T> Line<T>(Parser<T> parser) => (from leading in Parse.WhiteSpace.Many()
                                                                 from content in Parse.Token(parser)
                                                                 from semicolon in Parse.Token(Parse.Char(';'))
                                                                 from comment in Parse.Token(Comment.AnyComment).Many()
                                                                 from end in Parse.LineEnd.Many()
                                                                 select content);
        /// <summary>
        /// Turns "(a, b, c)" into an array of three results. DelimitedBy needs at least one
        /// element, so empty parentheses do not match.
        /// </summary>
        public static Parser<T[]> Sequence<T>(Parser<T> parser) => (from seq in Parse.Contained(Parse.DelimitedBy(parser, Parse.Token(Parse.Char(','))), Parse.Token(Parse.Char('(')), Parse.Token(Parse.Char(')')))
                                                                    .Token()
                                                                    select seq.ToArray());
    }

}
