/*
 * Holds a file's named parameters in LicenseRecord and reads a line-based text format in
 * CsvReader, one character at a time. LicenseRecord keys Parameter objects by name: adding an
 * existing name updates it in place. The CsvReader routines read from a TextReader with a single
 * character of lookahead and keep a line and column position for error reports. Parsed text builds
 * up in StringBuilder fields and is handed on through FlushBuilder.
 */
namespace App.Licensing
{
    using System;
    using System.Collections;
    using System.Collections.Specialized;
    using System.IO;
    using System.Text;

    internal sealed partial class LicenseLoader
    {
        internal sealed partial class LicenseRecord
        {
            /// <summary>
            /// Maps each parameter name to its Parameter object, so names are unique within a
            /// record.
            /// </summary>
            private HybridDictionary table = new HybridDictionary();
            private string name = "";
            private string source;
            private int itemCount;

            /// <summary>
            /// Stores the file name as Name and the encryption key as Source; either may be null.
            /// </summary>
            public LicenseRecord(string filename, string encryptionKey)
            {
                this.name = filename;
                this.source = encryptionKey;
            }

            public LicenseRecord(string filename) : this(filename, null)
            {
            }

            public string Name
            {
                get { return this.name; }
            }

            public string Source
            {
                get { return this.source; }
            }

            public int Count
            {
                get { return this.table.Count; }
            }

            /// <summary>
            /// Returns null both for a missing key and through the cast below, so callers cannot
            /// tell these apart from the return value.
            /// </summary>
            public string GetValue(string key)
            {
                if (!Contains2(key))
                {
                    return null;
                }
                Parameter keyValuePair = (Parameter)this.table[key];
                return (string)keyValuePair.Value;
            }

            public Parameter GetParameterAt(int index)
            {
                return (Parameter)this.table[index];
            }

            public string[] GetNames()
            {
                ArrayList arrayList = new ArrayList();
                for (int i = 0; i < this.table.Count; i++)
                {
                    Parameter parameter = (Parameter)this.table[i];
                    if (parameter.Kind == ParameterKind.Value)
                    {
                        arrayList.Add(parameter.Name);
                    }
                }
                string[] result = new string[arrayList.Count];
                arrayList.CopyTo(result, 0);
                return result;
            }

            public bool Contains2(string key)
            {
                // A missing key gives a null lookup, and stored values are always non-null
                // Parameter objects, so a null result means the key is absent.
                return this.table[key] != null;
            }

            /// <summary>
            /// Adds a Value-kind parameter for a new name; for an existing name it replaces the
            /// value and key but keeps that entry's Kind.
            /// </summary>
            public void Add2(string propertyName, string value, string encryptionKey)
            {
                Parameter propertyValue;
                if (!Contains2(propertyName))
                {
                    propertyValue = new Parameter(propertyName, value, ParameterKind.Value, encryptionKey);
                    this.table.Add(propertyName, propertyValue);
                    return;
                }
                propertyValue = (Parameter)this.table[propertyName];
                propertyValue.Value = value;
                propertyValue.EncryptionKey = encryptionKey;
            }
        }

        internal partial class CsvReader : IDisposable
        {
            /// <summary>
            /// Reads one field into valueBuffer, starting after leading spaces, tabs and carriage
            /// returns. A quote opens quoted mode only when it is the first non-whitespace
            /// character read, because count has already been raised for the quote itself. Any
            /// later quote is consumed and ends the field.
            /// </summary>
            private void ParseRecord()
            {
                int ch;
                bool inQuotes = false;
                int count = 0;
                SkipBlankLines();
                while (true)
                {
                    ch = PeekNextChar();
                    if (!IsWhitespace(ch))
                    {
                        count++;
                    }
                    if (ch == '"')
                    {
                        ReadNextChar();
                        if (!inQuotes && count == 1)
                        {
                            inQuotes = true;
                            continue;
                        }
                        break;
                    }
                    // A newline or end of input inside an open quote cannot end the field, so it
                    // is reported as a format error.
                    if (inQuotes && IsEndOfRecord(ch))
                    {
                        throw new CsvFormatException(this, ResourceStrings.StringTable.Get(12778));
                    }
                    // Handles a backslash, then optional spaces or tabs, then a newline as a line
                    // continuation. In that case the backslash, the spaces and the newline are all
                    // dropped. If no newline follows, the backslash and the spaces are kept as
                    // text. Carriage returns are always skipped.
                    if (this.atEnd && ch == '\\')
                    {
                        StringBuilder escaped = new StringBuilder();
                        escaped.Append((char)ReadNextChar());
                        while (PeekNextChar() != '\n' && IsWhitespace(PeekNextChar()))
                        {
                            if (PeekNextChar() == '\r')
                            {
                                ReadNextChar();
                            }
                            else
                            {
                                escaped.Append((char)ReadNextChar());
                            }
                        }
                        if (PeekNextChar() == '\n')
                        {
                            ReadNextChar();
                            continue;
                        }
                        ((StringBuilder)this.valueBuffer).Append(escaped.ToString());
                        continue;
                    }
                    // The delimiter is only peeked, not consumed, so the caller still sees it;
                    // delimiters end the field only while finished is set.
                    if ((this.finished && IsDelimiter(ch)) || IsEndOfRecord(ch))
                    {
                        break;
                    }
                    ((StringBuilder)this.valueBuffer).Append((char)ReadNextChar());
                }
                // A quoted field is not flushed here, so its collected text stays in valueBuffer.
                if (!inQuotes)
                {
                    FlushBuilder((StringBuilder)this.valueBuffer);
                }
            }

            /// <summary>
            /// Reads a bracketed section name. The opening character is consumed without being
            /// checked, and a newline or end of input before the closing bracket is an error.
            /// </summary>
            private void ParseParameters()
            {
                this.currentKind = ParameterKind.Section;
                ReadNextChar();
                int ch = PeekNextChar();
                while (ch != ']')
                {
                    if (IsEndOfRecord(ch))
                    {
                        throw new CsvFormatException(this, ResourceStrings.StringTable.Get(12834));
                    }
                    ((StringBuilder)this.currentText).Append((char)ReadNextChar());
                    ch = PeekNextChar();
                }
                // Despite its name, this discards the closing bracket and everything after it up
                // to and including the line end.
                SkipWhitespace();
                FlushBuilder((StringBuilder)this.currentText);
            }

            /// <summary>
            /// Scans forward to the first delimiter on the current line. If no delimiter turns up,
            /// the whole line, including its newline, is consumed.
            /// </summary>
            private void ParseFields()
            {
                int ch = ReadNextChar();
                while (!IsEndOfRecord(ch))
                {
                    if (IsDelimiter(ch))
                    {
                        if (this.hasHeaderRow)
                        {
                            SkipWhitespace();
                        }
                        else
                        {
                            ReadUntilSeparator();
                        }
                        return;
                    }
                    ch = ReadNextChar();
                }
            }

            /// <summary>
            /// Reads and discards characters until a newline or end of input has been consumed.
            /// </summary>
            private void SkipWhitespace()
            {
                int next;
                do
                {
                    next = ReadNextChar();
                }
                while (!IsEndOfRecord(next));
            }

            /// <summary>
            /// The column restarts at 1 after a newline. Any other read moves it forward by one,
            /// end of input (-1) included.
            /// </summary>
            private int ReadNextChar()
            {
                int num = ((TextReader)this.reader).Read();
                if (num == '\n')
                {
                    this.lineNumber++;
                    this.columnIndex = 1;
                }
                else
                {
                    this.columnIndex++;
                }
                return num;
            }

            /// <summary>
            /// Looks at the next character without moving the position; returns -1 at end of input.
            /// </summary>
            private int PeekNextChar()
            {
                return ((TextReader)this.reader).Peek();
            }

            private bool IsDelimiter(int ch)
            {
                return ContainsChar((char[])this.delimiters, ch);
            }

            private bool IsQuoteChar(int ch)
            {
                return ContainsChar((char[])this.quoteChars, ch);
            }

            /// <summary>
            /// A linear search; -1 never matches, because char values run from 0 to 65535.
            /// </summary>
            private bool ContainsChar(char[] chArray, int ch)
            {
                for (int num = 0; num < chArray.Length; num++)
                {
                    if (ch == chArray[num])
                    {
                        return true;
                    }
                }
                return false;
            }

            private bool IsWhitespace(int ch)
            {
                if (ch == ' ' || ch == '\t' || ch == '\r')
                {
                    return true;
                }
                return ch == '\n';
            }

            /// <summary>
            /// Stops before a newline, leaving it in the stream so the caller still sees the end of
            /// the record.
            /// </summary>
            private void SkipBlankLines()
            {
                while (IsWhitespace(PeekNextChar()))
                {
                    if (IsEndOfRecord(PeekNextChar()))
                    {
                        return;
                    }
                    ReadNextChar();
                }
            }

            private bool IsEndOfRecord(int ch)
            {
                // 10 is the line feed; -1 is what TextReader returns at end of input.
                return ch == 10 || ch == -1;
            }
        }
    }
}
