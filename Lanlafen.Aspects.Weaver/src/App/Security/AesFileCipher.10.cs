/*
 * Parses a text stream of key/value entries one cell at a time. ReadCell peeks the next character
 * and chooses a path: a separator-led unquoted value into tokenBuffer, a '[' section, or a key
 * into nameBuffer followed by its value into name. FlushAll empties all three buffers at the start
 * of every cell, so callers must take a cell's results before the next HasMoreValues call.
 * HasMorePairs and ReadRecord loop over HasMoreValues and stop on currentKind. The endOfRecord and
 * escapesEnabled flags change how ReadCookieField ends values and treats backslashes.
 */
namespace App.Security
{
    internal sealed partial class AesFileCipher
    {
        internal partial class ConfigReader : System.IDisposable
        {
            /// <summary>
            /// When true, ReadCookieField treats a backslash followed only by whitespace and a
            /// newline as a line continuation.
            /// </summary>
            public void SetEscapesEnabled(bool value)
            {
                escapesEnabled = value;
            }

            public bool GetEndOfRecord()
            {
                return endOfRecord;
            }

            /// <summary>
            /// When true, the default, a character that IsSeparator accepts ends a value in
            /// ReadCookieField; when false only a line end does.
            /// </summary>
            public void SetEndOfRecord(bool value)
            {
                endOfRecord = value;
            }

            /// <summary>
            /// Both constructors set the same starting state: counters at 1, '=' as key/value
            /// separator and endOfRecord true.
            /// </summary>
            public ConfigReader(string path)
            {
                fieldIndex = 1;
                columnNumber = 1;
                currentKind = CsvFieldList.None;
                nameBuffer = new System.Text.StringBuilder();
                name = new System.Text.StringBuilder();
                tokenBuffer = new System.Text.StringBuilder();
                parseState = ParseState.NotStarted;
                endOfRecord = true;
                pairSeparators = new char[] { ';' };
                cache = new char[] { '=' };

                // The reader opened here is closed by Dispose or CloseReader.
                reader = new System.IO.StreamReader(path);
            }

            public ConfigReader(System.IO.TextReader reader)
            {
                fieldIndex = 1;
                columnNumber = 1;
                currentKind = CsvFieldList.None;
                nameBuffer = new System.Text.StringBuilder();
                name = new System.Text.StringBuilder();
                tokenBuffer = new System.Text.StringBuilder();
                parseState = ParseState.NotStarted;
                endOfRecord = true;
                pairSeparators = new char[] { ';' };
                cache = new char[] { '=' };

                // The given reader is stored as is, and Dispose or CloseReader will close it.
                this.reader = reader;
            }

            public bool HasMoreValues()
            {
                bool value = false;

                parseState = ParseState.Reading;
                // Returns false when ReadCell meets end of input as the first character of a cell.
                value = ReadCell();

                return value;
            }

            public bool HasMorePairs()
            {
                bool value = false;

                // Skips cells until one sets currentKind to EndOfRecord or input runs out; the
                // last HasMoreValues result is returned.
                do
                {
                    value = HasMoreValues();
                }
                while (currentKind != CsvFieldList.EndOfRecord && value);

                return value;
            }

            public bool ReadRecord()
            {
                bool value = false;

                while (true)
                {
                    value = HasMoreValues();

                    // An EndOfRecord cell gives false even if input remains, so true means a
                    // key/value pair was just read.
                    if (currentKind == CsvFieldList.EndOfRecord)
                    {
                        return false;
                    }

                    if (currentKind == CsvFieldList.Pair || !value)
                    {
                        return value;
                    }
                }
            }

            public void CloseReader()
            {
                // Buffers are cleared and the state set to Closed before closing; unlike Dispose,
                // reader is null-checked and isDisposed is left unset.
                FlushAll();
                parseState = ParseState.Closed;

                if (reader != null)
                {
                    reader.Close();
                }
            }

            public void Dispose()
            {
                Dispose(true);
            }

            public char[] GetPairSeparators()
            {
                return new char[0];
            }

            public void SetPairSeparators(char[] value)
            {
            }

            public char[] GetKeyValueSeparator()
            {
                // A copy is returned, so changing it does not change the separator in use.
                char[] value = new char[cache.Length];
                System.Array.Copy(cache, 0, value, 0, cache.Length);

                return value;
            }

            public void SetKeyValueSeparator(char[] value)
            {
                if (value.Length < 1)
                {
                    // An empty array is rejected because ReadEscapedText's error message reads
                    // element 0.
                    throw new System.ArgumentException(ResourceLookup.MessageTable.GetString(9808));
                }

                // The caller's array is kept, not copied.
                cache = value;
            }

            protected virtual void Dispose(bool disposing)
            {
                // isDisposed makes later calls skip closing the reader again.
                if (!isDisposed)
                {
                    reader.Close();
                    isDisposed = true;

                    if (disposing)
                    {
                        System.GC.SuppressFinalize(this);
                    }
                }
            }

            private void FlushAll()
            {
                tokenBuffer.Remove(0, tokenBuffer.Length);
                name.Remove(0, name.Length);
                nameBuffer.Remove(0, nameBuffer.Length);

                // Reset here so a cell that reads nothing keeps kind None.
                currentKind = CsvFieldList.None;

                endOfInput = false;
            }

            private bool ReadCell()
            {
                bool value = true;

                int next = PeekChar();
                // The character is peeked before the buffers are cleared, and nothing is consumed
                // yet.
                FlushAll();

                // A cell that starts with a separator consumes it and reads the rest of the line
                // as an unquoted value, leaving currentKind None.
                if (IsSeparator(next))
                {
                    currentKind = CsvFieldList.None;
                    ReadChar();
                    ReadUnquotedValue();

                    return value;
                }

                int ch = next;
                if (ch > 13)
                {
                    if (ch == 32)
                    {
                        // Leading space: ReadLine2 runs, then the cell is read again; the retry's
                        // return value is not passed on, so this call returns true.
                        ReadLine2();
                        ReadCell();
                    }
                    else if (ch == 91)
                    {
                        // A '[' hands the cell to ReadSection.
                        ReadSection();
                    }
                    else
                    {
                        ReadEscapedText();
                    }
                }
                else if (ch == -1)
                {
                    parseState = ParseState.EndOfInput;
                    value = false;
                }
                else if (ch == 9 || ch == 13)
                {
                    ReadLine2();
                    ReadCell();
                }
                else if (ch == 10)
                {
                    ReadChar();
                }
                else
                {
                    // Control characters other than tab, line feed and carriage return start a
                    // key, like ordinary characters above 13.
                    ReadEscapedText();
                }

                return value;
            }

            private void ReadUnquotedValue()
            {
                int read = default(int);

                if (endOfInput)
                {
                    ReadLine2();
                }

                endOfInput = true;

                // The line-end character is appended too; FlushBuffer's Trim drops it when it is
                // whitespace.
                while ((read = ReadChar()) != -1)
                {
                    tokenBuffer.Append((char)read);
                    if (IsLineEnd(read))
                    {
                        break;
                    }
                }

                FlushBuffer(tokenBuffer);
            }

            private void FlushBuffer(System.Text.StringBuilder stringBuilder)
            {
                string tempString;

                tempString = stringBuilder.ToString();
                stringBuilder.Remove(0, stringBuilder.Length);
                // Trim removes leading and trailing whitespace, so "  key \r\n" becomes "key".
                stringBuilder.Append(tempString.Trim());
            }

            private void ReadEscapedText()
            {
                int read = -1;

                // Marks the cell as a pair before reading, so ReadRecord stops on it.
                currentKind = CsvFieldList.Pair;

                while (true)
                {
                    read = PeekChar();

                    // The terminator is consumed but not kept in the key.
                    if (IsTerminator(read))
                    {
                        ReadChar();
                        break;
                    }

                    if (IsLineEnd(read))
                    {
                        // A line end before the terminator means the line has no key/value
                        // separator; the message names cache[0].
                        throw new BridgeException(this, string.Format(ResourceLookup.MessageTable.GetString(9880), cache[0]));
                    }

                    nameBuffer.Append((char)ReadChar());
                }

                ReadCookieField();
                ReadFieldValue();
                // The key is trimmed only after the value has been read.
                FlushBuffer(nameBuffer);
            }

            private void ReadCookieField()
            {
                int read = -1;
                bool quoted = false;
                // count holds the number of non-whitespace characters seen, so a quote opens a
                // quoted value only when it comes first.
                int count = 0;
                System.Text.StringBuilder temp;

                ReadLine2();
                read = PeekChar();

                while (true)
                {
                    if (!IsWhitespace(read))
                    {
                        count++;
                    }

                    if (read == 34)
                    {
                        ReadChar();

                        // A second quote, or a quote after other text, is consumed and ends the
                        // value: "a b" gives a b, while x"y gives x.
                        if (quoted || count != 1)
                        {
                            break;
                        }

                        quoted = true;
                        read = PeekChar();

                        continue;
                    }

                    if (quoted && IsLineEnd(read))
                    {
                        // A line end inside an open quote is an unterminated value.
                        throw new BridgeException(this, ResourceLookup.MessageTable.GetString(9952));
                    }

                    if (escapesEnabled && read == 92)
                    {
                        temp = new System.Text.StringBuilder();
                        temp.Append((char)ReadChar());

                        // Whitespace after the backslash is gathered up to a line feed; carriage
                        // returns are dropped and the rest kept in temp.
                        while (PeekChar() != 10 && IsWhitespace(PeekChar()))
                        {
                            if (PeekChar() == 13)
                            {
                                ReadChar();
                            }
                            else
                            {
                                temp.Append((char)ReadChar());
                            }
                        }

                        // A continuation: the backslash, its trailing whitespace and the line
                        // break are all discarded, and reading carries on with the next line's
                        // first character.
                        if (PeekChar() == 10)
                        {
                            ReadChar();
                            read = PeekChar();

                            continue;
                        }

                        // Not a continuation, so the backslash and its whitespace go into the
                        // value; read still holds the backslash, so the end test below checks it
                        // and the next ReadChar appends the following character.
                        name.Append(temp.ToString());
                    }

                    // With endOfRecord set, a separator ends the value as well as a line end;
                    // neither is consumed.
                    if ((endOfRecord && IsSeparator(read)) || IsLineEnd(read))
                    {
                        break;
                    }

                    name.Append((char)ReadChar());
                    read = PeekChar();
                }

                // Only unquoted values are trimmed, so a quoted value keeps its inner and edge
                // spacing.
                if (!quoted)
                {
                    FlushBuffer(name);
                }
            }
        }
    }
}
