/*
 * Reads an INI-style text source one character at a time and parses section headers and key/value
 * records into shared StringBuilder fields, while keeping line and column counters current for
 * error reporting. ParseRecord reads a key into fieldBuffer up to a separator character,
 * ParseField reads the value into rowBuffer, and SkipToLineEnd discards the rest of the line.
 * ParseQuotedSection reads a bracketed name into fieldBuffer instead. All reading goes through
 * ReadChar and PeekChar on the shared source reader. ReportSection holds a name, an optional
 * comment and a ColumnList of entries that can be looked up by key or by index.
 */
using System;
using System.IO;
using System.Text;
using Native.Interop;

namespace App.Cryptography
{
    internal sealed partial class AesCipher
    {
        internal partial class ConfigSource : IDisposable
        {
            /// <summary>
            /// Copies the text out before clearing the builder, then appends it back with trailing
            /// whitespace removed, because TrimEnd with a null array strips whitespace; for example
            /// "abc \r" becomes "abc", while leading whitespace is kept.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            private void TrimBuffer(StringBuilder buffer)
            {
                string text = buffer.ToString();
                RemoveChars(buffer, 0, GetBufferLength(buffer));
                AppendText(buffer, TrimEndChars(text, null));
            }

            /// <summary>
            /// Appends the key to fieldBuffer and the value to rowBuffer without clearing either
            /// one first, so any text already in them stays in front of the new text. The state is
            /// set to Key before anything is read.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            private void ParseRecord()
            {
                int next;
                state = EntryKind.Key;
                while (true)
                {
                    next = PeekChar();
                    if (IsQuoteChar(next))
                    {
                        break;
                    }

                    // Because the separator check comes first, a line or input that ends before
                    // any separator raises the error, and the message names the first entry of
                    // quoteChars.
                    if (IsLineEnd(next))
                    {
                        throw new CsvParseException(this,
                            (string) FormatMessage(IntegrityGuard.DecodeStringTable(11228), ((char[]) quoteChars)[0]));
                    }

                    AppendChar(fieldBuffer, (char) ReadChar());
                }

                // Consumes the separator that ended the loop; it is stored in neither buffer.
                ReadChar();
                ParseField();
                SkipToLineEnd();
                // Only the key's trailing whitespace is removed here; whitespace before the
                // separator goes, but leading whitespace on the key stays.
                TrimBuffer((StringBuilder) fieldBuffer);
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            private void ParseField()
            {
                bool inQuotes = false;
                // Counts non-whitespace characters, including the current one, so a '"' opens
                // quoting only when it is the first printable character of the value; in `  "a b"`
                // the quote is seen with a count of 1.
                int printableCount = 0;
                SkipWhitespace();
                while (true)
                {
                    int next = PeekChar();
                    if (!IsSpaceOrEndOfLine(next))
                    {
                        printableCount++;
                    }

                    if (next == '"')
                    {
                        ReadChar();
                        // A second quote, or a quote found after other text, ends the value and is
                        // consumed; for `ab"c` the value is "ab" and the c is left for
                        // SkipToLineEnd.
                        if (inQuotes || printableCount != 1)
                        {
                            break;
                        }

                        inQuotes = true;
                        continue;
                    }

                    // A quoted value cannot run past the end of its line or the input.
                    if (inQuotes && IsLineEnd(next))
                    {
                        throw new CsvParseException(this, IntegrityGuard.DecodeStringTable(11300));
                    }

                    // When trimWhitespace is set, a backslash followed only by spaces, tabs and
                    // CRs up to a LF joins the next line. Tracing "a \  \r\nb": pending collects
                    // the backslash and two spaces, the CR is dropped, the LF is consumed, and the
                    // value becomes "a b".
                    if (trimWhitespace && next == '\\')
                    {
                        StringBuilder pending = new StringBuilder();
                        AppendChar(pending, (char) ReadChar());
                        // Stops at the LF or at the first character that is not whitespace; -1 at
                        // end of input also stops it, because -1 does not count as whitespace.
                        while (PeekChar() != '\n' && IsSpaceOrEndOfLine(PeekChar()))
                        {
                            if (PeekChar() == '\r')
                            {
                                ReadChar();
                            }
                            else
                            {
                                AppendChar(pending, (char) ReadChar());
                            }
                        }

                        if (PeekChar() == '\n')
                        {
                            ReadChar();
                            continue;
                        }

                        // No line break followed, so the backslash and spaces are kept literally
                        // (dropped CRs excepted), and the next character is handled by the normal
                        // path.
                        AppendText(rowBuffer, pending.ToString());
                        continue;
                    }

                    // A delimiter ends the value only when ignoreBlankLines is set. Neither the
                    // delimiter nor the LF is consumed; both are left for SkipToLineEnd.
                    if ((ignoreBlankLines && IsDelimiter(next)) || IsLineEnd(next))
                    {
                        break;
                    }

                    AppendChar(rowBuffer, (char) ReadChar());
                }

                // Quoted values keep their inner trailing whitespace, while unquoted values lose
                // it, including a CR from a CRLF line end.
                if (!inQuotes)
                {
                    TrimBuffer((StringBuilder) rowBuffer);
                }
            }

            /// <summary>
            /// Consumes the opening character without checking it, collects the name up to ']', and
            /// throws if the line ends first. SkipField then discards the ']' and the rest of the
            /// line, including its LF.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            private void ParseQuotedSection()
            {
                int next;
                state = EntryKind.Section;
                ReadChar();
                while (true)
                {
                    next = PeekChar();
                    if (next == ']')
                    {
                        break;
                    }

                    if (IsLineEnd(next))
                    {
                        throw new CsvParseException(this, IntegrityGuard.DecodeStringTable(11356));
                    }

                    AppendChar(fieldBuffer, (char) ReadChar());
                }

                SkipField();
                TrimBuffer((StringBuilder) fieldBuffer);
            }

            /// <summary>
            /// Its first read consumes whatever ParseField left behind, such as the LF or delimiter
            /// that stopped it. On a delimiter it either discards the rest of the line, when
            /// hasPendingRecord is set, or calls aHXTYy9hqX, and then returns without reading
            /// further.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            private void SkipToLineEnd()
            {
                int next = ReadChar();
                while (!IsLineEnd(next))
                {
                    if (IsDelimiter(next))
                    {
                        if (hasPendingRecord)
                        {
                            SkipField();
                        }
                        else
                        {
                            aHXTYy9hqX();
                        }

                        return;
                    }

                    next = ReadChar();
                }
            }

            /// <summary>
            /// Always reads at least one character and stops after consuming a LF, or when the
            /// reader returns -1.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            private void SkipField()
            {
                int next;
                do
                {
                    next = ReadChar();
                }
                while (!IsLineEnd(next));
            }

            /// <summary>
            /// Every LF consumed advances lineNumber and resets columnNumber to 1, and any other
            /// result, including -1 at end of input, adds one to the column. Reading "ab\n" from
            /// column 1 gives columns 2 and 3, then the next line at column 1.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            private int ReadChar()
            {
                int next = ReadFromReader(source);
                if (next == '\n')
                {
                    lineNumber++;
                    columnNumber = 1;
                }
                else
                {
                    columnNumber++;
                }

                return next;
            }

            /// <summary>
            /// Looks at the next character without consuming it, so the line and column counters do
            /// not change.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            private int PeekChar()
            {
                return PeekFromReader(source);
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            private bool IsDelimiter(int value)
            {
                return ContainsChar((char[]) delimiterChars, value);
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            private bool IsQuoteChar(int value)
            {
                return ContainsChar((char[]) quoteChars, value);
            }

            /// <summary>
            /// A linear scan; the comparison is done as int, so -1 never matches and an empty array
            /// gives false.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            private bool ContainsChar(char[] chars, int value)
            {
                for (int i = 0; i < chars.Length; i++)
                {
                    if (chars[i] == value)
                    {
                        return true;
                    }
                }

                return false;
            }

            /// <summary>
            /// CR counts as whitespace here, not as a line end.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            private bool IsSpaceOrEndOfLine(int value)
            {
                return value == ' ' || value == '\t' || value == '\r' || value == '\n';
            }

            /// <summary>
            /// Stops at a LF or at end of input, so it never moves past the current line.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            private void SkipWhitespace()
            {
                while (IsSpaceOrEndOfLine(PeekChar()) && !IsLineEnd(PeekChar()))
                {
                    ReadChar();
                }
            }

            /// <summary>
            /// Only LF (10) and the reader's -1 end a line; a lone CR does not.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            private bool IsLineEnd(int value)
            {
                return value == 10 || value == -1;
            }

            /// <summary>
            /// Like the static helpers below, it takes object and casts it, so an argument of the
            /// wrong type throws InvalidCastException.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void CloseReader(object reader)
            {
                ((TextReader) reader).Close();
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void DisposeReader(object instance, bool disposing)
            {
                ((ConfigSource) instance).Dispose(disposing);
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void CopyArray(object sourceArray, int sourceIndex, object destinationArray, int destinationIndex,
                int length)
            {
                Array.Copy((Array) sourceArray, sourceIndex, (Array) destinationArray, destinationIndex, length);
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void SuppressFinalizer(object instance)
            {
                GC.SuppressFinalize(instance);
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static int GetBufferLength(object buffer)
            {
                return ((StringBuilder) buffer).Length;
            }

            /// <summary>
            /// Returns the same builder it was given, after the characters are removed.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object RemoveChars(object buffer, int startIndex, int length)
            {
                return ((StringBuilder) buffer).Remove(startIndex, length);
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object AppendChar(object buffer, char value)
            {
                return ((StringBuilder) buffer).Append(value);
            }

            /// <summary>
            /// A null trimChars makes TrimEnd remove trailing whitespace; this is how TrimBuffer
            /// calls it.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object TrimEndChars(object text, object trimChars)
            {
                return ((string) text).TrimEnd((char[]) trimChars);
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object AppendText(object buffer, object text)
            {
                return ((StringBuilder) buffer).Append((string) text);
            }

            /// <summary>
            /// Puts the single argument at {0} in the format string.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object FormatMessage(object format, object argument)
            {
                return string.Format((string) format, argument);
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static int ReadFromReader(object reader)
            {
                return ((TextReader) reader).Read();
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static int PeekFromReader(object reader)
            {
                return ((TextReader) reader).Peek();
            }
        }

        internal sealed partial class ReportSection
        {
            /// <summary>
            /// Created in every constructor, so it is never null after construction.
            /// </summary>
            private object entries;
            private object name;
            private object comment;
            private int ordinal;

            /// <summary>
            /// Sets name to "" and then straight away to the argument, so a null name ends up
            /// stored as null; comment may also be null.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public ReportSection(string name, string comment)
            {
                entries = new ColumnList();
                this.name = "";
                this.name = name;
                this.comment = comment;
            }

            /// <summary>
            /// Builds a section that has no comment.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public ReportSection(string name)
                : this(name, (string) null)
            {
            }

            public string Name
            {
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get { return (string) name; }
            }

            public string Comment
            {
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get { return (string) comment; }
            }

            /// <summary>
            /// Taken from entries through a helper on each call, so it always matches the list's
            /// current contents.
            /// </summary>
            public int Count
            {
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get { return Fd6GDVHJynj004cEHmy(entries); }
            }

            /// <summary>
            /// Returns null when the check on key fails, instead of throwing; otherwise it looks up
            /// the entry in entries by key and returns the string taken from it.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public string GetValue(string key)
            {
                string value = null;
                if (pEgTOW01Fp(key))
                {
                    ConfigEntry entry = (ConfigEntry) gk8HR1HKKBFWVSmWVEO(entries, key);
                    value = (string) JHBr1KH0Bfp533IiahZ(entry);
                }

                return value;
            }

            /// <summary>
            /// The index goes straight to the helper without any range check here.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public ConfigEntry GetEntry(int index)
            {
                return (ConfigEntry) npcf9tHRwwVFo9wquZD(entries, index);
            }
        }
    }
}
