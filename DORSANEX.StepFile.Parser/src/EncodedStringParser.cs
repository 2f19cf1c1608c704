/*
 * Turns text with hex escapes into plain characters. EncodedParser repeatedly tries three
 * alternatives in order: a run of characters without backslashes, a block of hex digits between
 * \X2\ and \X0\, and a \X\ escape with two hex digits. It then joins the decoded pieces in order.
 * Both escape forms go through ConvertStr, which uses GetChars to cut the hex text into
 * fixed-width groups and turns each group into one code point.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Sprache;

namespace DORSANEX.StepFile.Parser
{
    public static class EncodedStringParser
    {
        /// <summary>
        /// Yields consecutive n-character chunks and drops any shorter remainder; for example
        /// "00410" with n = 4 yields only "0041", because the loop bound is 5 - 4 + 1 = 2.
        /// </summary>
        private static IEnumerable<string> GetChars(string s, int n)
        {
            for (int i = 0; i < s.Length - n + 1; i += n)
                yield return s.Substring(i, n);
        }

        /// <summary>
        /// Reads each chunk as base 16 and appends that code point, so "00410042" with a width of 4
        /// gives "AB". A chunk that is not a valid code point makes ConvertFromUtf32 throw.
        /// </summary>
        private static string ConvertStr(string str, int cout)
        {
            IEnumerable<string> p = GetChars(str, cout);
            StringBuilder data = new StringBuilder();
            foreach (string item in p)
            {
                var str1 = char.ConvertFromUtf32(Convert.ToInt32(item, 16));
                data.Append(str1);
            }
            return data.ToString();
        }

        private static readonly Parser<IEnumerable<char>> x2 = Parse.String(@"\X2\");
        private static readonly Parser<IEnumerable<char>> x0 = Parse.String(@"\X0\");
        private static readonly Parser<IEnumerable<char>> x = Parse.String(@"\X\");
        /// <summary>
        /// Accepts zero or more uppercase hex digits only, so a lowercase digit ends the run.
        /// </summary>
        private static readonly Parser<IEnumerable<char>> hexchars = Parse.Chars("0123456789ABCDEF").Many();
        /// <summary>
        /// Matches \X\ followed by exactly two hex digits and decodes them as one code point; for
        /// example \X\41 becomes "A".
        /// </summary>
        private static readonly Parser<string> xchar = x.Then(_ => Parse.Text(Parse.Chars("0123456789ABCDEF").Repeat(2))
            .Then(c => Parse.Return(ConvertStr(c, 2))));

        /// <summary>
        /// Digits between the delimiters are read in groups of four, so \X2\00410042\X0\ gives
        /// "AB".
        /// </summary>
        private static readonly Parser<string> x2encoded = Parse.Text(hexchars.Contained(x2, x0))
            .Select(s => ConvertStr(s, 4));

        /// <summary>
        /// Stops at every backslash so that the escape alternatives can take over.
        /// </summary>
        private static readonly Parser<string> normalSymbol = Parse.Text(Parse.AnyChar.Except(Parse.Char('\\')).Many());
        private static readonly Parser<IEnumerable<string>> parser = normalSymbol.Or(x2encoded).Or(xchar).Many();

        /// <summary>
        /// Joins the decoded pieces with no separator.
        /// </summary>
        public static readonly Parser<string> EncodedParser = parser.Select(p => string.Join("", p));
    }
}
