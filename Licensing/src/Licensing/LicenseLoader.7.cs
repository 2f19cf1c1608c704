/*
 * Reads an INI-style configuration one character at a time, classifies each row as a comment, a
 * [section] header or a key/value property, and stores parsed entries per section. ReadRow drives
 * it: it peeks one character, flushes the previous entry, then dispatches to ParseQuotedField,
 * ParseBracketed or ParseValue, which fill the shared builders and set state. NextChar is the only
 * consuming read, so lineNumber and columnNumber stay in step with the input. LicenseRecord holds
 * one section's entries, reachable by key or by position.
 */
using System;
using System.Collections;
using System.Text;

// ReSharper disable once CheckNamespace
namespace Licensing
{
    internal sealed partial class LicenseLoader
    {
        internal partial class ConfigReader : IDisposable
        {
            /// <summary>
            /// Returns false only at end of input. Blank or whitespace-led lines recurse, and
            /// FlushEntry runs again on each retry. For example, in "  \n[a]" the spaces are
            /// skipped, the call recurses into the newline branch, then recurses again to parse the
            /// section.
            /// </summary>
            private bool ReadRow()
            {
                int next = PeekNext();
                FlushEntry();
                if (IsDelimiter(next))
                {
                    // A leading delimiter makes the whole row a comment. The delimiter is consumed
                    // before the text is collected.
                    state = EntryKind.Comment;
                    NextChar();
                    ParseQuotedField();
                    return true;
                }

                switch (next)
                {
                case -1:
                    readerState = ReaderState.EndOfFile;
                    return false;
                case '\n':
                    NextChar();
                    SkipSpaces();
                    ReadRow();
                    return true;
                // SkipSpaces leaves the newline unread, so the recursive call lands in the '\n'
                // branch.
                case '\t':
                case '\r':
                case ' ':
                    SkipSpaces();
                    ReadRow();
                    return true;
                case '[':
                    ParseBracketed();
                    return true;
                default:
                    ParseValue();
                    return true;
                }
            }

            /// <summary>
            /// Collects text up to and including the line end into commentBuilder, then trims it so
            /// the newline does not remain.
            /// </summary>
            private void ParseQuotedField()
            {
                int ch = -1;
                SkipSpaces();
                ended = true;
                do
                {
                    ch = NextChar();
                    commentBuilder.Append((char) ch);
                }
                while (!IsLineEnd(ch));
                TrimAndAddField(commentBuilder);
            }

            /// <summary>
            /// Despite the name this only trims. The builder's content is replaced in place with
            /// the same text minus trailing white space.
            /// </summary>
            private void TrimAndAddField(StringBuilder builder)
            {
                string text = builder.ToString();
                builder.Remove(0, builder.Length);
                builder.Append(text.TrimEnd(null));
            }

            /// <summary>
            /// The key runs up to the first key/value separator, and a line end before it is an
            /// error. After the separator is consumed, ParseQuoted reads the value, ParseRecord
            /// consumes the rest of the line, and the key is trimmed last.
            /// </summary>
            private void ParseValue()
            {
                int ch = -1;
                state = EntryKind.Property;
                while (true)
                {
                    ch = PeekNext();
                    if (IsQuote(ch))
                        break;
                    if (IsLineEnd(ch))
                        throw new ConfigException(this, string.Format(ResourceKeys.GetString(11912), keyValueSeparators[0]));
                    fieldBuilder.Append((char) NextChar());
                }

                NextChar();
                ParseQuoted();
                ParseRecord();
                TrimAndAddField(fieldBuilder);
            }

            /// <summary>
            /// count tracks non-whitespace characters, so a double quote opens quoting only when it
            /// is the first of them, and any later quote ends the value. Example: for "ab c" the
            /// opening quote has count 1, then a, b, the space and c are appended. The second quote
            /// breaks, and the value stays untrimmed.
            /// </summary>
            private void ParseQuoted()
            {
                int ch = -1;
                bool quoted = false;
                int count = 0;
                SkipSpaces();
                while (true)
                {
                    ch = PeekNext();
                    if (!IsWhitespace(ch))
                        count++;

                    if (ch == '"')
                    {
                        NextChar();
                        if (!quoted && count == 1)
                        {
                            quoted = true;
                            continue;
                        }

                        break;
                    }

                    if (quoted && IsLineEnd(ch))
                        throw new ConfigException(this, ResourceKeys.GetString(11984));

                    // A backslash followed only by spaces, tabs or carriage returns before a
                    // newline continues the value on the next line, dropping all of them.
                    // Otherwise the backslash and that whitespace, minus carriage returns, are
                    // kept literally.
                    if (allowQuotes && ch == '\\')
                    {
                        StringBuilder escaped = new StringBuilder();
                        escaped.Append((char) NextChar());
                        while (PeekNext() != '\n' && IsWhitespace(PeekNext()))
                        {
                            if (PeekNext() == '\r')
                                NextChar();
                            else
                                escaped.Append((char) NextChar());
                        }

                        if (PeekNext() == '\n')
                        {
                            NextChar();
                            continue;
                        }

                        valueBuilder.Append(escaped.ToString());
                        continue;
                    }

                    // The delimiter is left unread so ParseRecord sees it.
                    if (isDirty && IsDelimiter(ch))
                        break;
                    if (IsLineEnd(ch))
                        break;
                    valueBuilder.Append((char) NextChar());
                }

                // Only unquoted values lose trailing whitespace.
                if (!quoted)
                    TrimAndAddField(valueBuilder);
            }

            /// <summary>
            /// A line end before the closing bracket is an error. SkipBlankLine then consumes the
            /// bracket and discards the rest of the line.
            /// </summary>
            private void ParseBracketed()
            {
                int ch = -1;
                state = EntryKind.Section;
                NextChar();
                while (true)
                {
                    ch = PeekNext();
                    if (ch == ']')
                        break;
                    if (IsLineEnd(ch))
                        throw new ConfigException(this, ResourceKeys.GetString(12040));
                    fieldBuilder.Append((char) NextChar());
                }

                SkipBlankLine();
                TrimAndAddField(fieldBuilder);
            }

            /// <summary>
            /// Characters before the first delimiter are discarded. At a delimiter, ignoreBlank
            /// decides whether the trailing comment is dropped or collected by ParseQuotedField.
            /// </summary>
            private void ParseRecord()
            {
                int ch = NextChar();
                while (!IsLineEnd(ch))
                {
                    if (IsDelimiter(ch))
                    {
                        if (ignoreBlank)
                            SkipBlankLine();
                        else
                            ParseQuotedField();
                        return;
                    }

                    ch = NextChar();
                }
            }

            private void SkipBlankLine()
            {
                int ch = -1;
                do
                {
                    ch = NextChar();
                }
                while (!IsLineEnd(ch));
            }

            /// <summary>
            /// A newline advances lineNumber and resets the column to 1. Any other result, -1
            /// included, advances the column.
            /// </summary>
            private int NextChar()
            {
                int ch = reader.Read();
                if (ch == '\n')
                {
                    lineNumber++;
                    columnNumber = 1;
                }
                else
                {
                    columnNumber++;
                }

                return ch;
            }

            private int PeekNext()
            {
                return reader.Peek();
            }

            private bool IsDelimiter(int ch)
            {
                return ArrayContains(delimiters, ch);
            }

            private bool IsQuote(int ch)
            {
                return ArrayContains(keyValueSeparators, ch);
            }

            private bool ArrayContains(char[] chars, int ch)
            {
                bool found = false;
                for (int i = 0; i < chars.Length; i++)
                {
                    if (ch == chars[i])
                    {
                        found = true;
                        break;
                    }
                }

                return found;
            }

            private bool IsWhitespace(int ch)
            {
                return ch == ' ' || ch == '\t' || ch == '\r' || ch == '\n';
            }

            /// <summary>
            /// Never consumes a newline, so callers still see the line end.
            /// </summary>
            private void SkipSpaces()
            {
                while (IsWhitespace(PeekNext()) && !IsLineEnd(PeekNext()))
                    NextChar();
            }

            /// <summary>
            /// Treating -1 as a line end makes every line-bounded loop stop at end of input.
            /// </summary>
            private bool IsLineEnd(int ch)
            {
                return ch == '\n' || ch == -1;
            }
        }

        /// <summary>
        /// INI section.
        /// </summary>
        internal sealed partial class LicenseRecord
        {
            /// <summary>
            /// Entries are looked up both by key and by position.
            /// </summary>
            private OrderedMap items = new OrderedMap();
            private string name = "";
            private string title;
            private int pending;

            public LicenseRecord(string sectionName, string comments)
            {
                this.name = sectionName;
                this.title = comments;
            }

            public LicenseRecord(string sectionName) : this(sectionName, null)
            {
            }

            /// <summary>
            /// Section name.
            /// </summary>
            public string Name
            {
                get { return name; }
            }

            public string Title
            {
                get { return title; }
            }

            /// <summary>
            /// Gets number of properties.
            /// </summary>
            public int PropertyCount
            {
                // Counts every entry, whatever its Kind, so it can exceed the length of GetKeys.
                get { return items.Count; }
            }

            /// <summary>
            /// Gets property value
            /// </summary>
            /// <param name="key">Property name.</param>
            /// <returns>Property value or null if property is not found</returns>
            public string GetValue(string key)
            {
                string value = null;
                if (!ContainsKey(key))
                    return value;
                ConfigEntry entry = (ConfigEntry) items[key];
                value = entry.Value;
                return value;
            }

            public ConfigEntry GetField(int index)
            {
                return (ConfigEntry) items[index];
            }

            /// <summary>
            /// Gets all section property names.
            /// </summary>
            public string[] GetKeys()
            {
                // Only Property entries are returned, in stored order.
                ArrayList list = new ArrayList();
                ConfigEntry entry = null;
                for (int i = 0; i < items.Count; i++)
                {
                    entry = (ConfigEntry) items[i];
                    if (entry.Kind == EntryKind.Property)
                        list.Add(entry.Key);
                }

                string[] keys = new string[list.Count];
                list.CopyTo(keys, 0);
                return keys;
            }

            public bool ContainsKey(string key)
            {
                // An entry stored as null reads as absent.
                return items[key] != null;
            }
        }
    }
}
